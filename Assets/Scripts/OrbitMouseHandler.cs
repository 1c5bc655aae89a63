/*
 * Maps mouse events to the orbit camera. Dragging with the button down sets a delta rotation, the
 * wheel or a pinch changes zoom, and releasing without movement picks the entity under the pointer
 * and retargets the camera on it. Picking takes a nucleus first, otherwise the nearest hit that is
 * not the cell membrane, and records whether the membrane was hit.
 */
using UnityEngine;

	public class OrbitMouseHandler : EntityMouseHandler {
		public bool			hitCellMembrane;
		public Entity		cellMembraneEntity;

		public override void OnRepaint() {
			if (mouseUser == null)
				return;
			if (mouseUser.IsButtonDown() == true && mouseUser.HasMouseDownMovement() == true)
				OnDrag();
		}

		public override void OnMouseWheel() {
			if (mouseUser == null)
				return;
			OrbitCameraUser orbitCamUser = (OrbitCameraUser)user.GetSimulation().GetCameraUser(user);
			if (orbitCamUser == null)
				return;
			// A wheel delta of 40 lowers zoomValue by 10 and narrows the view; the result is kept
			// between 6 and 70, a wider range than the 7–60 the camera handler enforces during
			// retargets.
			orbitCamUser.zoomValue -= (int)(mouseUser.GetMouseWheelDelta() * 0.25F);
			if (orbitCamUser.zoomValue < 6.0F)
				orbitCamUser.zoomValue = 6.0F;
			else if (orbitCamUser.zoomValue > 70.0F)
				orbitCamUser.zoomValue = 70.0F;
		}

		public override void OnButtonUp() {
			if (mouseUser == null)
				return;
			// A press that moved was a drag or a pinch, so releasing it does not pick anything.
			if (mouseUser.HasMouseDownMovement() == true)
				return;
			OrbitCameraUser orbitCamUser = (OrbitCameraUser)user.GetSimulation().GetCameraUser(user);
			if (orbitCamUser == null)
				return;
			if (FindMouseEntities()) {
				// bestIndex starts at 0, so when every hit is the membrane, the first hit's entity
				// is chosen.
				int bestIndex = 0, index = 0;
				float minDist = 1000000.0F;
				hitCellMembrane = false;
				cellMembraneEntity = null;
				foreach (RaycastHit curRaycastHit in raycastHits) {
					Organelle organelle;
					if (mouseEntities[index] != null)
						organelle = mouseEntities[index].gameObject.GetComponent<Organelle>();
					else
						organelle = null;
					if (organelle != null && organelle.organelleIndex == 0) {
						hitCellMembrane = true;
						cellMembraneEntity = mouseEntities[index];
					} else {
						if (organelle != null 
							&&((organelle.cellType == 2 && organelle.organelleIndex == 7)		// nucleus
							 ||(organelle.cellType == 1 && organelle.organelleIndex == 9))		// nucleus
						) {
							// A nucleus wins outright and ends the scan, whatever its distance.
							bestIndex = index; break;
						}
						if (mouseEntities[index] != null && curRaycastHit.distance < minDist) {
							minDist = curRaycastHit.distance;
							bestIndex = index;
						}
					}
					index++;
				}
				mouseEntity =  mouseEntities[bestIndex];
			} else
				mouseEntity = null;
			orbitCamUser.hitCellMembrane = hitCellMembrane;
			orbitCamUser.cellMembraneEntity = cellMembraneEntity;
			orbitCamUser.SetTargetEntity(mouseEntity);
		}

		public override void OnDrag() {
			if (mouseUser == null)
				return;
			OrbitCameraUser orbitCamUser = (OrbitCameraUser)user.GetSimulation().GetCameraUser(user);
			if (orbitCamUser == null)
				return;
			float orbitSensitivity = 0.5F;
			Quaternion deltaRot;
			// Vertical mouse movement tilts around x and horizontal movement turns around y, at
			// half a degree per pixel, e.g. 10 pixels to the right gives a 5-degree turn.
			deltaRot = Quaternion.Euler(-mouseUser.GetDeltaY() * orbitSensitivity, mouseUser.GetDeltaX() * orbitSensitivity, 0.0F);
			orbitCamUser.SetDeltaRotation(deltaRot);
		}
	}
