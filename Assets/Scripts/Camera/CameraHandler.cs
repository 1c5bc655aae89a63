/*
 * SetCameraUser stores the camera user together with its user and that user's simulation, so
 * subclasses can reach all three.
 */
using UnityEngine;

	public class CameraHandler : MonoBehaviour {
		protected Simulation	sim; 
		protected User			user;
		protected CameraUser	camUser;

		public CameraUser GetCameraUser() { return camUser; }
		public virtual void SetCameraUser(CameraUser newCameraUser) { camUser = newCameraUser; user = newCameraUser.GetUser(); sim = user.GetSimulation(); }

		public virtual void OnDeltaRotation() { }
	}
