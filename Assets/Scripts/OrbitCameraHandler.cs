/*
 * Each frame, moves the user's camera to match the linked OrbitCameraUser. It advances any
 * retarget blend, sets the field of view from zoomValue, applies and then clears a pending delta
 * rotation, and places the camera at the rotated distance from the target.
 */
using UnityEngine;

	public class OrbitCameraHandler : CameraHandler {
		private float minZoom = 7.0F;
		private float maxZoom = 60.0F;

		public void Update() {
			OrbitCameraUser orbitCamUser = (OrbitCameraUser)camUser;
			if (orbitCamUser == null)
				return;
			if (orbitCamUser.isInitialized == false)
				return;
			Camera cam = user.GetSimulation().GetCamera(user);

			if (orbitCamUser.isRetargeting) {
				// Progress grows by frame time over retargetSecs, e.g. 0.02 s frames with
				// retargetSecs of 1 reach 1.0 after 50 frames, and the blend then stops.
				float deltaPercent = Time.deltaTime / orbitCamUser.retargetSecs;
				orbitCamUser.retargetPercent += deltaPercent;
				if (orbitCamUser.retargetPercent >= 1.0F) {
					orbitCamUser.retargetPercent = 1.0F;
					orbitCamUser.isRetargeting = false;
				}
				orbitCamUser.targetPos = orbitCamUser.retargetBeginPos + (orbitCamUser.retargetEndPos - orbitCamUser.retargetBeginPos) * orbitCamUser.retargetPercent;

				// Zoom is stepped each frame by the same share of its total change rather than
				// interpolated from its begin value, then clamped to 7–60 degrees.
				orbitCamUser.zoomPercent += deltaPercent * (orbitCamUser.retargetEndZoomPercent - orbitCamUser.retargetBeginZoomPercent);
				orbitCamUser.zoomValue += deltaPercent * (orbitCamUser.retargetEndZoomValue - orbitCamUser.retargetBeginZoomValue);

				if (orbitCamUser.zoomPercent >= 1.0F)
					orbitCamUser.zoomPercent = 1.0F;
				else if (orbitCamUser.zoomPercent < 0.0F)
					orbitCamUser.zoomPercent = 0.0F;
				if (orbitCamUser.zoomValue > maxZoom)
					orbitCamUser.zoomValue = maxZoom;
				else if (orbitCamUser.zoomValue < minZoom)
					orbitCamUser.zoomValue = minZoom;
			}
			cam.fieldOfView = orbitCamUser.zoomValue;
			if (orbitCamUser.deltaRot != Quaternion.identity) {
				orbitCamUser.rot *= orbitCamUser.deltaRot;
				orbitCamUser.deltaRot = Quaternion.identity;
			}

			orbitCamUser.pos = orbitCamUser.rot * orbitCamUser.dist + orbitCamUser.targetPos;
			cam.gameObject.transform.rotation = orbitCamUser.rot;
			cam.gameObject.transform.position = orbitCamUser.pos;
		}
	}
