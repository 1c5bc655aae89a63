using UnityEngine;

public class RotatorMouseHandler : MouseHandler {

	public Joypad joypad;
	public Vector2 mouseDownPt;
	public Vector2 mousePt;
	public Rect padCenter;
	public Rect padBounds;
	public Vector2 padDir;
	
	void Awake () {

		base.Awake();
			
		//Get the joypad script
		//check that it is not null
		GameObject joypadObj = GameObject.Find("Joypad");
		if (joypadObj != null) {
			joypad = joypadObj.GetComponent<Joypad>();					
		}		
	}
	
	// Use this for initialization
	void Start () {
	
		//Get the rect that the joypad occupies
		if (joypad == null) {
			return;
		}
		
		// The pad rect is read again on each repaint, so a change in screen size is followed.
		padBounds = joypad.guiTex.GetScreenRect();

		//calc the center of the rect		
		padCenter.x = padBounds.x + padBounds.width/2;
		padCenter.y = padBounds.y + padBounds.height/2;
	
	}
	
		
	/// <summary>
	/// A press anywhere on the screen steers the pad, not only a press on it.
	/// </summary>
	public override void OnButtonDown() {
				
		if (mouseUser == null || joypad == null) {
			return;
		}

		//Mouse Down		
		mouseDownPt.x = mouseUser.GetCurrentX();
		mouseDownPt.y = mouseUser.GetCurrentY();
		
		
	}
	
	public override void OnButtonUp() {
		
		if (joypad == null) {
			return;
		}

		//reset the direction vector
		padDir.x = 0;
		padDir.y = 0;
		
		//set the joypad position to 0
		joypad.SetPadDirection(0, 0);
		
		
	}
	
	public override void OnRepaint() {

		if (mouseUser == null || joypad == null) {
			return;
		}
			
		//check if the mouse is down
		if (!mouseUser.IsButtonDown()) {
			joypad.SetPadDirection(0, 0);
			return;
		}
		
		//Query the mouse to get its position		
		mousePt.x = mouseUser.GetCurrentX();
		mousePt.y = mouseUser.GetCurrentY();
		
		//Update the center of the pad
		padBounds = joypad.guiTex.GetScreenRect();
		padCenter.x = padBounds.x + padBounds.width/2;
		padCenter.y = padBounds.y + padBounds.height/2;
		
		//Get the X direction that we want to go in
		padDir.x = Mathf.Clamp((mousePt.x - padCenter.x) / (padBounds.width / 2), -1, 1);
		
		//Get the Y direction that we want to go in
		padDir.y = Mathf.Clamp((mousePt.y - padCenter.y) / (padBounds.height / 2), -1, 1);
		
		//Update the position of the joypad position
		joypad.SetPadDirection(padDir.x, padDir.y);
		
		// This is at most 1 degree per axis for each repaint, so the turning speed follows the
		// frame rate.
		Quaternion rotation = Quaternion.Euler(-padDir.y, padDir.x, 0);
		
		User user = mouseUser.GetUser();
		if (user == null) {
			return;	
		}
		
		Simulation sim = user.GetSimulation();
		if (sim == null) {
			return;
		}
		
		CameraHandler cameraHandler = sim.GetCameraHandler(user);
		if (cameraHandler == null) {
			return;
		}

		// The explicit cast throws if the camera user is of another type.
		OrbitCameraUser orbitCamUser = (OrbitCameraUser)cameraHandler.GetCameraUser();
		if (orbitCamUser == null) {
			return;
		}

		orbitCamUser.SetDeltaRotation(rotation);
		
	}

}
