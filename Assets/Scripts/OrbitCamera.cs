/*
 * Orbits its own transform around a target point: each DeltaRotation call multiplies the stored
 * rotation by the given delta and places the object at the rotated offset, which starts 250 units
 * back along z.
 */
using UnityEngine;

	public class OrbitCamera : MonoBehaviour {
		public GameObject	targetGameObject;
		private Vector3		targetPos;
		private Vector3		cameraDist;
		private Quaternion	deltaCameraRot;
		private Vector3		cameraPos;
		private Quaternion	cameraRot;

		public void Awake() {
			cameraDist.x = 0.0F;
			cameraDist.y = 0.0F;
			cameraDist.z = -250.0F;
			cameraRot = Quaternion.Euler(0.0F, 0.0F, 0.0F);

			targetPos = Vector3.zero;

			cameraPos = Vector3.zero;
		}

		public void DeltaRotation(Quaternion deltaRot) {
			deltaCameraRot = deltaRot;
			UpdateCameraTransform();
		}

		public void UpdateCameraTransform() {
			cameraRot *= deltaCameraRot;
			cameraPos = cameraRot * cameraDist + targetPos;
			transform.rotation = cameraRot;
			transform.position = cameraPos;
		}
	}
