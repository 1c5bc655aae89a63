/*
 * Reads GUI events in each OnGUI call, stores the event type, time, position and a pinch-based
 * wheel value, and then has its mouse user read them through SetMouseEvent. On desktop only
 * Repaint, MouseDown and MouseUp go through, while on iPhone and Android only Repaint does.
 * Touches then rewrite that type: one finger gives a press or a release, two fingers moving apart
 * or together give ScrollWheel, and lifting every finger during a press gives MouseUp.
 */
using UnityEngine;

	public class MouseInput : MonoBehaviour {
		private MouseUser	mouseUser;
		private EventType	eventType;
		private float		eventTime;
		private int			mouseX;
		private int			mouseY;
		private int			prevMouseWheel;
		private int			mouseWheel;

		private float		initialPinchDist;
		private bool		pinchBegan;

		void Awake() {
		}

		public void SetMouseUser(MouseUser newMouseUser) {
			mouseUser = newMouseUser;
		}

		public EventType GetEventType() { return eventType; }
		public float GetEventTime() { return eventTime; }
		public int GetMouseX() { return mouseX; }
		public int GetMouseY() { return mouseY; }
		public int GetMouseWheel() { return mouseWheel; }
		public int GetPreviousMouseWheel() { return prevMouseWheel; }

		void OnGUI () {
			if (Event.current == null)
				return;
			eventType = Event.current.type;
			if (Application.platform != RuntimePlatform.IPhonePlayer && Application.platform != RuntimePlatform.Android) {
				if (eventType != EventType.Repaint
				 && eventType != EventType.MouseDown
				 && eventType != EventType.MouseUp
				)
				  return;
			} else {
			if (eventType != EventType.Repaint)
			  return;
			}

			eventTime = Time.time;
			if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {
				if (Input.touchCount > 0) {
					Vector2 t0FingerPos, t1FingerPos;
					float fingerDist;
					// One finger left over from a pinch reports nothing, because pinchBegan stays
					// true until every finger has lifted.
					if (Input.touchCount == 1 && pinchBegan == false) {
						pinchBegan = false;
						if (Input.touches[0].phase == TouchPhase.Began) 
							eventType = EventType.MouseDown;
						else if (Input.touches[0].phase == TouchPhase.Ended || Input.touches[0].phase == TouchPhase.Canceled)
							eventType = EventType.MouseUp;
						mouseX = (int)Input.touches[0].position.x;
						mouseY = (int)Input.touches[0].position.y;
					} else if (Input.touchCount == 2) {
						t0FingerPos = Input.touches[0].position;
						t1FingerPos = Input.touches[1].position;
						// A finger landing starts the pinch by recording the starting distance and
						// zeroing both wheel values, so each pinch counts from zero.
						if (Input.touches[0].phase == TouchPhase.Began || Input.touches[1].phase == TouchPhase.Began) {
							initialPinchDist = Vector2.Distance(t0FingerPos, t1FingerPos);
							pinchBegan = true;
							prevMouseWheel = 0;
							mouseWheel = 0;
							return;
						} else if (pinchBegan == true) {
							if (Input.touches[0].phase == TouchPhase.Moved || Input.touches[1].phase == TouchPhase.Moved) {
								fingerDist = Vector2.Distance(t0FingerPos, t1FingerPos);
								prevMouseWheel = mouseWheel;
								// The wheel value is the pixel change in finger distance since the
								// pinch began, e.g. going from 100 to 140 gives 40; MouseUser uses
								// the change from the previous value.
								mouseWheel = (int)(fingerDist - initialPinchDist);

								eventType = EventType.ScrollWheel;
							}
						}
					} else
						return;
				} else {
					pinchBegan = false;
					prevMouseWheel = 0;
					mouseWheel = 0;
					if (mouseUser == null || mouseUser.IsButtonDown() == false)
						return;
					eventType = EventType.MouseUp;		// a press that a pinch took over ends when its fingers have lifted
				}
			} else {
				mouseX = (int)Event.current.mousePosition.x;
				// GUI y counts down from the top, so it is flipped to the bottom-up screen
				// coordinates that ScreenPointToRay expects.
				mouseY = Screen.height - (int)Event.current.mousePosition.y;
			}
			if (mouseUser == null)
				return;
			mouseUser.SetMouseEvent();
		}
	}
