/*
 * Turns the linked mouse user's current position into a ray from the user's camera and casts it
 * against a single physics layer, set in Awake from the layer named Animal_Cell. FindMouseEntity
 * returns the first entity hit, and FindMouseEntities fills an array with an entry for every hit.
 * Both give up, with null or false, when there is no mouse user, no camera, or the pointer lies
 * outside the screen.
 */
using UnityEngine;

	public class EntityMouseHandler : MouseHandler {
		public Entity			mouseEntity;
		public Entity			mouseDownEntity;
		public Entity			hilitedEntity;
		public Entity			selectedEntity;

		private int				entityLayerMask;

		private Camera			cam;
		private Vector3			mouseVector;
		private Ray				mouseRay;
		private RaycastHit		raycastHit;
		public RaycastHit[]		raycastHits;
		public int				numMouseEntities;
		public Entity[]			mouseEntities = new Entity[100];

		void Awake() {		
			base.Awake();
			SetEntityLayerNumber(LayerMask.NameToLayer("Animal_Cell"));
		}

		public virtual void SetEntityLayerNumber(int layerNum) {
			// Only that layer's bit is set, e.g. layer 8 gives 256, so raycasts ignore every other
			// layer.
			entityLayerMask = 1 << layerNum;
		}

		public virtual Entity FindMouseEntity() {
			if (mouseUser == null)
				return null;
			cam = sim.GetCamera(user);
			if (cam == null)
				return null;
			int mouseX = mouseUser.GetCurrentX();
			int mouseY = mouseUser.GetCurrentY();
			// Valid screen positions run from 0 to width-1 and from 0 to height-1; anything
			// outside them yields no hit.
			if (mouseX < 0 || mouseX >= Screen.width || mouseY < 0 || mouseY >= Screen.height)
				return null;
			mouseVector.x = mouseX;
			mouseVector.y = mouseY;
			mouseVector.z = 0.0F;
			mouseRay = cam.ScreenPointToRay(mouseVector);
			// The ray reaches at most 1000 units, and the result is null when the hit object has
			// no Entity component.
			if (Physics.Raycast(mouseRay, out raycastHit, 1000.0F, entityLayerMask)) {
				GameObject hitObject = raycastHit.transform.gameObject;
				if (hitObject == null)
					return null;
				Entity hitEntity = (Entity)hitObject.GetComponent(typeof(Entity));
				Debug.Log("Hit Entity "+hitEntity);
				return hitEntity;
			} else
				return null;
		}

		public virtual bool FindMouseEntities() {
			if (mouseUser == null)
				return false;
			cam = sim.GetCamera(user);
			if (cam == null)
				return false;
			int mouseX = mouseUser.GetCurrentX();
			int mouseY = mouseUser.GetCurrentY();
			if (mouseX < 0 || mouseX >= Screen.width || mouseY < 0 || mouseY >= Screen.height)
				return false;
			mouseVector.x = mouseX;
			mouseVector.y = mouseY;
			mouseVector.z = 0.0F;
			mouseRay = cam.ScreenPointToRay(mouseVector);
			// Entries follow the order in which RaycastAll returns hits, which is not sorted by
			// distance, so callers pair mouseEntities with raycastHits by the same index. Entries
			// can be null for hit objects without an Entity.
			raycastHits = Physics.RaycastAll(mouseRay, 1000.0F, entityLayerMask);
			// Only the count is reset, so entries past the new count keep values from earlier
			// calls.
			numMouseEntities = 0;
			foreach (RaycastHit hit in raycastHits) {
				GameObject hitObject = hit.transform.gameObject;
				Entity hitEntity = (Entity)hitObject.GetComponent(typeof(Entity));
				mouseEntities[numMouseEntities++] = hitEntity;
			}
			if (numMouseEntities == 0)
				return false;
			else
				return true;
		}
	}
