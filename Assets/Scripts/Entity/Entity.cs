/*
 * Names a scene object and shows its state through its material: highlighting sets the color to
 * white and unhighlighting to gray, while selecting sets the _Outline value to 0.01 and
 * deselecting to 0.
 */
using UnityEngine;

	public class Entity : MonoBehaviour {
		public string	entityName;

		void Awake() {
		}

		public string GetName() { return entityName; }
		public void SetName(string newName) { entityName = newName; }

		public void SetHighlighted(bool isHighlighted) {
			if (isHighlighted)
				renderer.material.SetColor("_Color", Color.white);
			else
				renderer.material.SetColor("_Color", Color.gray);
		}
		public void SetSelected(bool isSelected) {
			if (isSelected)
				renderer.material.SetFloat("_Outline", 0.01F);
			else
				renderer.material.SetFloat("_Outline", 0.0F);
		}
	}
