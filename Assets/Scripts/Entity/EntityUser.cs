/*
 * Keeps a user's intended, highlighted, selected and dragged entities, along with the times the
 * intended and selected ones were set; the deselect, highlight, open and close methods other than
 * DeselectAllEntities are empty virtual hooks.
 */
using UnityEngine;

	public class EntityUser : MonoBehaviour {
		public Entity	intendedEntity;
		public Entity	hilitedEntity;
		public Entity	selectedEntity;

		public Entity	draggingEntity;

		public float	timeIntended;
		public float	timeSelected;

		public virtual Entity GetIntendedEntity() { return intendedEntity; }
		/// <summary>
		/// Setting the same entity again leaves timeIntended unchanged, so it marks when that
		/// entity first became intended.
		/// </summary>
		public virtual void SetIntendedEntity(Entity entity) { if (intendedEntity == entity) return; intendedEntity = entity; timeIntended = Time.time; }
		public virtual void ClearIntendedEntity() { intendedEntity = null; timeIntended = 0.0F; }

		/// <summary>
		/// Returns 0 when nothing is intended, even if timeIntended still holds a time.
		/// </summary>
		public virtual float GetTimeEntityWasIntended() {
			if (intendedEntity == null)
				return 0.0F;
			else
				return timeIntended;
		}

		public virtual void SetSelectedEntity(Entity entity) { selectedEntity = entity; timeSelected = Time.time; }
		
		public virtual Entity GetSelectedEntity() { return selectedEntity; }
		
		public virtual void DeselectEntity(Entity entity) {
		}
		public virtual void DeselectAllEntities() {
			selectedEntity = null;
		}
		public virtual void HighlightEntity(Entity entity) {
		}
		public virtual void UnhighlightEntity(Entity entity) {
		}
		public virtual void UnhighlightAllEntities() {
		}
		public virtual void OpenEntity(Entity entity) {
		}
		public virtual void CloseEntity(Entity entity) {
		}
	}
