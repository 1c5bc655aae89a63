/*
 * Base for receivers of mouse events: Awake finds the Simulation component on the object named
 * Simulation, SetMouseUser takes the user from the mouse user, and every On method is an empty
 * virtual for subclasses to fill.
 */
using UnityEngine;

	public class MouseHandler : MonoBehaviour {
		protected Simulation	sim;
		protected User			user; 
		protected MouseUser		mouseUser; 
		protected GUIText		debugTxt;

		protected void Awake() {
			GameObject simObj = GameObject.Find("Simulation");
			if (simObj != null)
				sim = (Simulation)simObj.GetComponent(typeof(Simulation));
		}

		public MouseUser GetMouseUser() { return mouseUser; }
		public virtual void SetMouseUser(MouseUser newMouseUser) { mouseUser = newMouseUser; user = mouseUser.GetUser(); }

		public virtual void OnButtonDown() {}
		public virtual void OnButtonUp() {}
		public virtual void OnDoubleButtonDown() {}
		public virtual void OnDoubleButtonUp() {}
		public virtual void OnIdle() {}
		public virtual void OnMove() {}
		public virtual void OnDrag() {}
		public virtual void OnRepaint() {}
		public virtual void OnMouseWheel() {}
	}
