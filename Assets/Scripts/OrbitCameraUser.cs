/*
 * Holds the orbit camera state that OrbitCameraHandler applies each frame, and starts animated
 * retargets. SetTargetEntity climbs from a clicked entity to its Organelle, picks a focus point
 * and field of view for it, and stores begin and end values for a blend that the handler plays
 * out. Clicking the current target again, or clicking nothing while a target is set, blends back
 * to the origin at 60 degrees. GoHome resets the same state at once, and isLocked blocks going
 * home, rotating and retargeting. Start finds the cell annotations and the cell screen handler by
 * object name, and SetTargetEntity uses both.
 */
using UnityEngine;

	public class OrbitCameraUser : CameraUser {
		public Entity			targetEntity;
		public bool				isZooming;							// whether zoom is currently being changed by user
		public float			zoomPercent;						// percent [0.0 - 1.0] of zoom value

		public float			retargetBeginZoomValue;
		public float			retargetEndZoomValue;
		public float			zoomValue;
		public bool				isRetargeting;
		public float			retargetSecs;
		public Vector3			retargetBeginPos;
		public Vector3			retargetEndPos;
		public float			retargetBeginZoomPercent;
		public float			retargetEndZoomPercent;
		public float			retargetPercent;

		public float			newFOV;

		public CellAnnotations	annotation;

		public Quaternion		deltaRot;

		public bool				hitCellMembrane;
		public Entity			cellMembraneEntity;

		private CellScreenMouseHandler cellScreen;
		public bool isLocked;
		public bool isInitialized;

		private float minZoom = 7.0F;
		private float maxZoom = 60.0F;

		/// <summary>
		/// The camera starts 10 units behind the origin, unrotated, at the widest field of view of
		/// 60 degrees.
		/// </summary>
		public void Awake() {
			dist.x = 0.0F;
			dist.y = 0.0F;
			dist.z = -10.0F;
			targetPos.x = 0.0F;
			targetPos.y = 0.0F;
			targetPos.z = 0.0F;
			rot = Quaternion.Euler(0.0F, 0.0F, 0.0F);
			deltaRot = Quaternion.identity;

			retargetSecs = 1.0F;
			zoomPercent = 0.0F;
			newFOV = 15.0F;
			
			zoomValue = maxZoom;
			isLocked = false;
			isInitialized = true;
			targetEntity = null;
		}

		public void Start () {
			GameObject annotationObj = GameObject.Find("Cell");
			annotation = (CellAnnotations)annotationObj.GetComponent(typeof(CellAnnotations));

			GameObject cellScreenObj = GameObject.Find("Mouse Handler");
			cellScreen = (CellScreenMouseHandler)cellScreenObj.GetComponent(typeof(CellScreenMouseHandler));
		}

		public void GoHome() {
			if (isLocked)
				return;
			dist.x = 0.0F;
			dist.y = 0.0F;
			dist.z = -10.0F;
			targetPos.x = 0.0F;
			targetPos.y = 0.0F;
			targetPos.z = 0.0F;
			rot = Quaternion.Euler(0.0F, 0.0F, 0.0F);
			deltaRot = Quaternion.identity;
			Camera cam = user.GetSimulation().GetCamera(user);
			cam.fieldOfView = maxZoom;
			zoomPercent = 0.0F;
			zoomValue = maxZoom;
			targetEntity = null;
		}

		public virtual void SetDeltaRotation(Quaternion newDeltaRotation) {
			if (isLocked)
				return;
			deltaRot = newDeltaRotation;
		}
		public Quaternion GetDeltaRotation() { return deltaRot; }

		public void SetTargetEntity(Entity newTargetEntity) {
			if (isLocked)
				return;
			GameObject targetObj;
			Vector3 localTargetPos = Vector3.zero;

			annotation.hoverOrganelle = null;
			if (newTargetEntity != null) {
				targetObj = newTargetEntity.gameObject;
				Organelle organelle = targetObj.GetComponent<Organelle>();
				
				// The Organelle may sit on the hit object, its parent or its grandparent, so the
				// search climbs at most two levels.
				if (organelle == null) {
					targetObj = targetObj.transform.parent.gameObject;
					organelle = targetObj.GetComponent<Organelle>();
				}
				if (organelle == null) {
					targetObj = targetObj.transform.parent.gameObject;
					organelle = targetObj.GetComponent<Organelle>();
				}

				// Without an Organelle at any of those levels, the click is treated as a click on
				// nothing.
				if (organelle == null) {
					newTargetEntity = null;
				} else {
					newTargetEntity = targetObj.GetComponent<Entity>();

					if (organelle.cellType == 1 && organelle.organelleIndex == 0 && cellScreen.isCellWallVisible == true) {
						// Special Plant Cell Case : if plasma membrane we need to get the cell wall object
						// and if the cell wall is visible. Since they are in the same position just use the
						// cell wall object for subsequent camera target purposes
						newTargetEntity = cellScreen.cellWallObj.GetComponent<Entity>();
						organelle = cellScreen.cellWallObj.GetComponent<Organelle>();
					}
				}

				if (newTargetEntity != null) {
					// New Target
					annotation.hoverOrganelle = organelle;
					// The focus defaults to the object's position but moves to the mesh object's
					// position when one is set, and the field of view is fitted to whichever
					// object is measured.
					localTargetPos = targetObj.transform.position;
					if (organelle.meshObject == null)
						CalculateFOV(organelle.gameObject);
					else {
Debug.Log(organelle.meshObject.name);
						CalculateFOV(organelle.meshObject);
						localTargetPos = organelle.meshObject.transform.position;
					}

					// Special case cell, look at entire cell and at its center point
					if (organelle.organelleIndex == 0) {
						newFOV = maxZoom;
						localTargetPos = new Vector3(0.0F, 0.0F, 0.0F);
					} else if (organelle.organelleIndex == 4 && organelle.cellType == 2) {
						// For index 4 in cell type 2, the fitted view is replaced by the closest
						// one, 7 degrees.
						newFOV = minZoom;
					} else if (organelle.organelleIndex == 1 && organelle.cellType == 2) {
						// For index 1 in cell type 2, the focus moves by the capsule collider's
						// center offset.
						localTargetPos = targetObj.transform.position + targetObj.GetComponent<CapsuleCollider>().center;
					}
				}
			}
			if (newTargetEntity == null) {
				if (targetEntity == null)
					// no need to unset due to already being not set
					return;
			} else if (newTargetEntity == targetEntity) {
				// Turn off target if mouse clicked again on the object.
				newTargetEntity = null;
				annotation.hoverOrganelle = null;
			}

			// Begin values come from the current state, so a retarget started during another one
			// continues from wherever the camera is.
			isRetargeting = true;
			retargetBeginPos = targetPos;
			retargetBeginZoomPercent = zoomPercent;
			retargetBeginZoomValue = zoomValue;
			// Clearing the target blends back to the origin at 60 degrees, while a new target
			// blends to its focus and fitted field of view.
			if (newTargetEntity == null) {
				retargetEndPos.x = 0.0F;
				retargetEndPos.y = 0.0F;
				retargetEndPos.z = 0.0F;
				retargetEndZoomPercent = 0.0F;
				retargetEndZoomValue = maxZoom;
			} else {
				retargetEndPos = localTargetPos;
				retargetEndZoomPercent = 1.0F;
				retargetEndZoomValue = newFOV;
			}
			retargetPercent = 0.0F;
			targetEntity = newTargetEntity;
		}

		/// <summary>
		/// Repeated values return early, and others are clamped, e.g. 1.3 becomes 1.0.
		/// </summary>
		public void SetZoomPercent(float newZoomPercent) {
			if (newZoomPercent == zoomPercent)
				return;
			if (newZoomPercent < 0.0F)
				newZoomPercent = 0.0F;
			else if (newZoomPercent > 1.0F)
				newZoomPercent = 1.0F;
			zoomPercent = newZoomPercent;
		}

		/// <summary>
		/// Clamped to 7–60, the same range that OrbitCameraHandler keeps during retargets.
		/// </summary>
		public void SetZoomValue(float newZoomValue) {
			if (newZoomValue == zoomValue)
				return;
			if (newZoomValue < minZoom)
				newZoomValue = minZoom;
			else if (newZoomValue > maxZoom)
				newZoomValue = maxZoom;
			zoomValue = newZoomValue;
		}

		/// <summary>
		/// Fits the view to the largest side of the object's bounds as seen from distance dist.z,
		/// using collider bounds before renderer bounds and 60 degrees when there are neither.
		/// </summary>
		private void CalculateFOV(GameObject gameObj) {
			Vector3 size;
			if (gameObj.collider != null) {
				Bounds bnds = gameObj.collider.bounds;
				size = bnds.size;
			} else if (gameObj.renderer != null)
				size = gameObj.renderer.bounds.size;
			else {
				newFOV = 60.0F;
				return;
			}

			float maxXYZ = Mathf.Max(size.x, size.y);
			maxXYZ = Mathf.Max(maxXYZ, size.z);

			// With dist.z at -10 and a largest side of 2, atan2(2, 10) is about 11.3 degrees, and
			// adding 5 gives about 16.3, kept between 5 and 60.
			newFOV = Mathf.Atan2 (maxXYZ, Mathf.Abs(dist.z)) * Mathf.Rad2Deg;
			newFOV += 5.0F;

			if (newFOV < 5.0F)
				newFOV = 5.0F;
			else if (newFOV > 60.0F)
				newFOV = 60.0F;
		}

		/// <summary>
		/// Derives a view from the angles at the origin between the renderer bounds' min and max
		/// corners, first horizontally and then vertically, takes the larger, adds 2 and clamps the
		/// result to 5–60.
		/// </summary>
		private void OldCalculateFOV(GameObject gameObj) {
			Vector3 min, max;
			min = gameObj.renderer.bounds.min;
			max = gameObj.renderer.bounds.max;
Debug.Log(min);
Debug.Log(max);

			float minY = min.y, maxY = max.y;
			min.y = 0.0F;
			max.y = 0.0F;
			float fovX = Vector3.Angle(min, max);

			min.y = minY;
			max.y = maxY;
			Vector2 minV2 = new Vector2(min.x, min.z);
			Vector2 maxV2 = new Vector2(max.x, max.z);
			float minV2Mag = minV2.magnitude;
			float maxV2Mag = maxV2.magnitude;

			min.x = 0.0F;
			min.z = minV2Mag;
			max.x = 0.0F;
			max.z = maxV2Mag;
			float fovY = Vector3.Angle(min, max);
			newFOV = Mathf.Max(fovX, fovY);
			newFOV += 2.0F;

			if (newFOV < 5.0F)
				newFOV = 5.0F;
			else if (newFOV > 60.0F)
				newFOV = 60.0F;
		}
	}
