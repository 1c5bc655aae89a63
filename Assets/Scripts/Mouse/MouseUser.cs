/*
 * Turns each event forwarded by MouseInput into button state, position deltas and a wheel delta,
 * then calls the matching method on the mouse handler that the simulation gives for its user. It
 * tells double presses from single ones by comparing each press with the one before. A press is
 * marked as moved once a Repaint at another position or a pinch occurs while the button is down,
 * which lets handlers tell taps from drags. Start takes the user from the parent object unless
 * SetUser supplies one.
 */
using UnityEngine;

	public class MouseUser : MonoBehaviour {
		private User		user;

		private MouseInput	mouseInput;
		private MouseHandler mouseHandler;

		private bool		isButtonDown;
		private bool		isDoubleClick;
		private int			previousX, previousY;
		private int			currentX, currentY;
		private bool		isValidDelta;
		private int			deltaX, deltaY;
		private int			mouseWheelDelta;
		private int			prevButtonDownX;
		private int			prevButtonDownY;
		private int			DoubleClickSize = 3;
		private float		prevButtonDownTime;
		private float		DoubleClickTime = 0.5F;
		private int			buttonDownX;
		private int			buttonDownY;
		private float		buttonDownTime;
		
		private float		xAxis, yAxis;

		private bool		isDoubleButtonDown;
		private bool		hasMouseDownMovement;

		void Awake() {
			prevButtonDownTime = 0.0F;
		}

		void Start() {
			Transform parentTr = transform.parent;
			if (parentTr == null)
				return;
			user = (User)parentTr.GetComponent(typeof(User));
		}

		public User GetUser() { return user; }
		public virtual void SetUser(User newUser) { user = newUser; }

		public virtual void SetMouseInput(MouseInput newMouseInput) { mouseInput = newMouseInput; if (mouseInput != null) mouseInput.SetMouseUser(this); }
		public virtual void SetMouseHandler(MouseHandler newMouseHandler) { mouseHandler = newMouseHandler; mouseHandler.SetMouseUser(this); }

		public int GetCurrentX() { return currentX; }
		public int GetCurrentY() { return currentY; }
		public bool IsButtonDown() { return isButtonDown; }
		public bool HasMouseDownMovement() { return hasMouseDownMovement; }
		public int GetDeltaX() { return deltaX; }
		public int GetDeltaY() { return deltaY; }
		public int GetMouseWheelDelta() { return mouseWheelDelta; }

		public virtual void SetMouseEvent() {
			if (user == null || mouseInput == null)
				return;
			previousX = currentX;
			previousY = currentY;
			currentX = mouseInput.GetMouseX();
			currentY = mouseInput.GetMouseY();
			mouseWheelDelta = mouseInput.GetMouseWheel() - mouseInput.GetPreviousMouseWheel();
			// The first event has no earlier position, so its delta is zero rather than a jump
			// measured from the origin.
			if (isValidDelta) {
				deltaX = currentX - previousX;
				deltaY = currentY - previousY;
			} else {
				deltaX = 0; deltaY = 0;
				isValidDelta = true;
			}

			Simulation sim = user.GetSimulation();
			if (sim == null)
				return;
			// The handler is fetched again on every event and replaces any handler given through
			// SetMouseHandler.
			mouseHandler = sim.GetMouseHandler(user);
			if (mouseHandler == null)
				return;
			switch (mouseInput.GetEventType()) {
			case EventType.MouseDown:
				isButtonDown = true;
				prevButtonDownX = buttonDownX;
				prevButtonDownY = buttonDownY;
				prevButtonDownTime = buttonDownTime;
				buttonDownX = currentX;
				buttonDownY = currentY;
				hasMouseDownMovement = false;
				buttonDownTime = mouseInput.GetEventTime();
				// A press within 3 pixels on both axes and 0.5 seconds of the previous press
				// counts as double, e.g. (100,100) at 2.0 s followed by (102,99) at 2.3 s.
				if (Mathf.Abs(buttonDownX - prevButtonDownX) <= DoubleClickSize
				 && Mathf.Abs(buttonDownY - prevButtonDownY) <= DoubleClickSize
				 && buttonDownTime - prevButtonDownTime <= DoubleClickTime
				)
					isDoubleButtonDown = true;
				else
					isDoubleButtonDown = false;
				if (isDoubleButtonDown) {
					mouseHandler.OnDoubleButtonDown();
					// Each press is compared only with the one before it, so a third quick press
					// also counts as double.
					isDoubleButtonDown = false;
				} else {
					mouseHandler.OnButtonDown();
				}
				break;
			case EventType.MouseUp:
				isButtonDown = false;
				mouseHandler.OnButtonUp();
				hasMouseDownMovement = false;
				break;
			case EventType.ScrollWheel:
				if (isButtonDown)
					hasMouseDownMovement = true;	// a pinch during a press makes it no tap
				mouseHandler.OnMouseWheel();
				break;
			case EventType.Repaint:
				// Any difference from the press position, even one pixel, turns the press into a
				// drag.
				if (isButtonDown && (currentX != buttonDownX || currentY != buttonDownY))
					hasMouseDownMovement = true;
				mouseHandler.OnRepaint();
				break;
			}
		}
	}
