using UnityEngine;

	public class CameraUser : MonoBehaviour {
		protected User			user;
		protected CameraHandler	camHandler;

		protected GameObject	targetObj;

		public Vector3			targetPos;			// world position at which dist is relative to.
		public Vector3			dist;				// distance from targetObj to final point.

		public Vector3			pos;				// final world position of this camera object
		public Quaternion		rot;				// final world rotation of this camera object

		public User GetUser() { return user; }
		public virtual void SetUser(User newUser) { user = newUser; }

		/// <summary>
		/// Also registers this camera user on the handler, which reads GetUser() at once, so
		/// SetUser must be called first.
		/// </summary>
		public virtual void SetCameraHandler(CameraHandler newCameraHandler) { camHandler = newCameraHandler; camHandler.SetCameraUser(this); }
		public CameraHandler GetCameraHandler() { return camHandler; }
	}
