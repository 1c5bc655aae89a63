/*
 * Runs the cell viewer's screen: a full-screen menu for picking an animal, plant or bacteria cell,
 * then the in-scene controls, while routing pointer input to two child handlers. Awake creates an
 * OrbitMouseHandler and a RotatorMouseHandler on child objects, and SetMouseUser hands both the
 * same user. The button and repaint callbacks pick a handler from where the press began. Each
 * Update re-reads screen size and device orientation, which resets the scale factors sx and sy and
 * every hit rectangle that OnGUI uses. While isMenuVisible is true, every pointer callback returns
 * at once so only the menu reacts.
 */
using System;
using UnityEngine;

public class CellScreenMouseHandler : MouseHandler
{
	private GUISkin guiSkin;
	private GUISkin guiSkinActive;
	private GUISkin labelGuiSkin;
	private GUISkin cellWallButtonGuiSkin;
	
	
	private OrbitMouseHandler orbitMouseHandler;
	private RotatorMouseHandler rotatorMouseHandler;
	
	
	/// <summary>
	/// Set in OnButtonDown and cleared in OnButtonUp; they mark a press that began on the lower
	/// controls or on the rotator joypad, and keep that press from orbiting the camera.
	/// </summary>
	private bool inLowerGUI;
	private bool inRotator;
	/// <summary>
	/// Pointer position in mouseUser coordinates, refreshed on press and on release for the
	/// backRect hit tests.
	/// </summary>
	private Vector2 mousePt;
	private float mostRecentActivityTime;
	
	private CellAnnotations cellAnnotation;
	
    private Rect buttonTextRect;
	
	private Rect texRect;
	private Texture optionsBoxTex;
	
	private Rect labelRect;
	
	//sliderRect is being used to zoom the Cell in/out
	private Rect sliderRect;
	
	//  mouseBoundsSliderRect is being used to make sure that touching the zoom in/out slider
	//  does not rotate the Cell at the same time.
	private Rect mouseBoundsSliderRect;
	/// <summary>
	/// Only used by the web build: true while a press that began inside mouseBoundsSliderRect is
	/// held, so OnRepaint skips orbiting during a zoom drag.
	/// </summary>
	private bool sliderDown;
	/// <summary>
	/// Set when a cell type is chosen from the menu, true only for the plant cell; OnGUI draws the
	/// Show/Hide Cell Wall button only while it is true.
	/// </summary>
	private bool hasCellWall;
	public  bool isCellWallVisible;
	public  GameObject cellWallObj;
	
	public  bool isSimpleGUI;
	
	private Joypad joypad;
	
	public float scaleFactor;
	
	// if true, you cannot zoom in/out the cell
	private bool isCellLocked;
	
	
	/// <summary>
	/// Hit areas of the three invisible menu buttons in GUI coordinates; SetLandscape or
	/// SetPortrait rebuilds them every frame.
	/// </summary>
	private Rect animalMenuRect;
	private Rect plantMenuRect;
	private Rect bacteriaMenuRect;
	
	
	
	private Rect backRect;
	/// <summary>
	/// Remembers that the press began in backRect, so the release returns to the menu only when
	/// both press and release fall inside it.
	/// </summary>
	private bool inBackRect;
	private Rect helpRect;
	private Rect rateRect;
	private Rect feedRect;
	private Rect haRect;
	private Rect drRect;
	
	
	public bool isMenuVisible;
	/// <summary>
	/// Picks help art over menu art, and changes which menu buttons in OnGUI respond.
	/// </summary>
	private bool isHelpScreen;
	
	
	private GameObject menuScreenObj;
	private GUITexture menuScreenGuiTex;
	
	//isLandscape is true, is screen is landscape
	// and it is false, if screen is portrait
	public bool isLandscape;
	
	/// <summary>
	/// Scratch rectangle reused across successive pixelInset assignments; the title bar and title
	/// back keep the y value left by the title text step, so their order matters.
	/// </summary>
	private Rect newPixelInsetRect;
	private Vector3 newPos;
	
	private GUIText debugText;
	
	
	//isRetinaDisplay is for hadling the iPhone 4 correctly.
	//  On iPhone 4, I have to load different size image
	//	And this variables hip me to do that.
	private bool isRetinaDisplay;
	
	private bool hasOrientation;
	/// <summary>
	/// Set when a menu button is clicked in OnGUI, so OnButtonUp swallows the release of that same
	/// click instead of passing it to the orbit handler.
	/// </summary>
	private bool ignoreButtonUp;
	
	//isComputer is for handling this script correctly on computer
	private bool isComputer = true;
    private Vector3 entityPos;
	
	/// <summary>
	/// Ratio of screen size to the reference layout size; for example, a 960x640 landscape screen
	/// uses the 480x320 layout, giving sx = 2 and sy = 2.
	/// </summary>
	private float sx;
	private float sy;
	
	void Awake ()
	{
		// The base Awake runs first, then the two child handlers are created at the origin and
		// parented to this object, so they share its lifetime.
		base.Awake();
		isCellLocked = false;
		
		sx = 1.0f;
		sy = 1.0f;
		
		GameObject orbitMouseHandlerHolder = new GameObject("Orbit Mouse Handler");
		orbitMouseHandlerHolder.transform.position = Vector3.zero;
		orbitMouseHandlerHolder.transform.parent = transform;
		
		GameObject rotatorMouseHandlerHolder = new GameObject("Rotator Mouse Handler");
		rotatorMouseHandlerHolder.transform.position = Vector3.zero;
		rotatorMouseHandlerHolder.transform.parent = transform;
		
		orbitMouseHandler = orbitMouseHandlerHolder.AddComponent<OrbitMouseHandler>();
		rotatorMouseHandler = rotatorMouseHandlerHolder.AddComponent<RotatorMouseHandler>();
		
		mostRecentActivityTime = Time.time;
		
		isMenuVisible = true;
		isHelpScreen = false;
		
		// A "Menu_Screen" object with a GUITexture is required; if Find returns null, the
		// GetComponent call throws.
		menuScreenObj  = GameObject.Find("Menu_Screen");
		menuScreenGuiTex = menuScreenObj.GetComponent<GUITexture>();
		menuScreenGuiTex.enabled = true;
	}

	
	public void Start ()
	{
		// Outside the editor, both cameras stay off until the first UpdateScreenOrientation call
		// has laid out the screen and turned them back on.
		if (!Application.isEditor){
			sim.mainCamera.enabled = false;
			sim.backgroundCamera.enabled = false;
		}
		
		scaleFactor = 1;
		
		//Get the simulation object
		GameObject simObj = GameObject.Find("Simulation");
		sim = simObj.GetComponent<Simulation>();
		
		
		// The cell wall starts hidden, and isCellWallVisible is kept in step so the OnGUI button
		// shows "Show Cell Wall" first.
		isCellWallVisible = false;		
		cellWallObj = GameObject.Find("Cell Wall");
		if (cellWallObj != null){
			cellWallObj.active = false;	
		}
		
		
		
		
		/////////////
		// Options
		if (isSimpleGUI){
			GameObject optionsBoxObj = GameObject.Find("Options Box");
			if (optionsBoxObj != null){
				optionsBoxObj.active = false;
			}
			GameObject textBoxObj = GameObject.Find("Text Box");
			if (textBoxObj != null){
				textBoxObj.active = false;
			}
		}
		
		/////////////
		// Webplayer
		if (sim.isWeb){
			// The zoom slider is placed 100 pixels in from the right edge in GUI coordinates, and
			// mouseBoundsSliderRect copies it so OnButtonDown can test presses against it.
			optionsBoxTex = GameObject.Find("Description_Level_Box").GetComponent<GUITexture>().texture;
			sliderRect.width = 300;
			sliderRect.height = 300;
			sliderRect.x = Screen.width-100;
			sliderRect.y = Screen.height-250-sliderRect.height;
			
			GameObject joypadObj = GameObject.Find("Joypad");
			if (joypadObj  != null){
				joypad = joypadObj.GetComponent<Joypad>();
				
			}
			mouseBoundsSliderRect = sliderRect;
		}
		
		/////////////
		// etc
		GameObject cell = GameObject.Find("Cell");
		// A "Cell" object is required; the GUI skins are taken from its CellAnnotations, and its
		// config window is opened for the menu.
		cellAnnotation = cell.GetComponent<CellAnnotations>();
		if (cellAnnotation != null){
			// to see the choice box
			cellAnnotation.isConfigWindowVisible = true;
            guiSkin = cellAnnotation.smallFontGuiSkin;
            guiSkinActive = cellAnnotation.smallFontGuiSkinSelected;
            labelGuiSkin = cellAnnotation.labelGuiSkin;
		}
		
	}

    // This is called by MouseUser.SetMouseHandler
    public override void SetMouseUser(MouseUser mouseUser)
    {
        // A null user is ignored, so the previous user stays in place for this handler and both
        // children.
        if (mouseUser == null)
        {
            return;
        }
        base.SetMouseUser(mouseUser);
		orbitMouseHandler.SetMouseUser(mouseUser);
		rotatorMouseHandler.SetMouseUser(mouseUser);
    }
	
	
	public override void OnMouseWheel ()
	{
		if (mouseUser == null || isMenuVisible){
			return;
		}
		// Wheel input only ever goes to the orbit handler; the rotator never gets it.
		orbitMouseHandler.OnMouseWheel();
	}

	
	public override void OnButtonDown ()
	{
		if (mouseUser == null || isMenuVisible){
			return;
		}

		mostRecentActivityTime = Time.time;
		
		// Routing flags are reset on each press, so a new press never inherits the previous one's
		// target.
		inLowerGUI = false;
		inRotator = false;
		
		if (sim.isWeb){
			sliderDown = false;
		}

		// In the full GUI, a press whose Y is below 200 reference units falls in the lower control
		// band and is kept away from orbiting.
		if ( !isSimpleGUI && mouseUser.GetCurrentY() < 200 * sy){
			inLowerGUI = true;
		}
		
		mousePt.x = mouseUser.GetCurrentX();
		mousePt.y = mouseUser.GetCurrentY();
		
		// A press on the back corner returns early, so neither the rotator nor the zoom slider is
		// armed for it.
		if (backRect.Contains(mousePt)){
			inBackRect = true;
			return;
		}
		
		// A Joypad is only looked up in the web build; there, a press inside the rotator's joypad
		// texture goes to the rotator handler.
		if (joypad != null){
			if (rotatorMouseHandler.joypad.guiTex.GetScreenRect().Contains(mousePt)){
				inRotator = true;
				rotatorMouseHandler.OnButtonDown();
			}
		}
		
		if (sim.isWeb){
			Vector2 webMousePt = this.mousePt;
			// Flips Y so the point uses the top-left origin of GUI rectangles, which is how
			// sliderRect was defined.
			webMousePt.y = Screen.height - webMousePt.y;
			if (mouseBoundsSliderRect.Contains(webMousePt)){
				sliderDown = true;
			}
		}
	}
	
	
	public override void OnDoubleButtonDown ()
	{
		if (isMenuVisible){
			return;
		}
		// A double press goes to the orbit handler only when the press was not claimed by the
		// lower controls, the rotator or the slider.
		if (!(inLowerGUI || inRotator || sliderDown)){
			orbitMouseHandler.OnDoubleButtonDown();
		}
	}
	
	
	public override void OnButtonUp ()
	{
		if (mouseUser == null || isMenuVisible){
			return;
		}
		mousePt.x = mouseUser.GetCurrentX();
		mousePt.y = mouseUser.GetCurrentY();
		
		if (inBackRect){
			inBackRect = false;
			// Only a release inside backRect counts as back; the menu object is then turned on
			// again and the pointer callbacks stop forwarding input.
			if (backRect.Contains(mousePt)){
				
				//  right now, the Help screen is shown
				// So we need to be back to menu screen.
				// because a user decided to quit viewing HELP screen.
				if (isMenuVisible){
					if (isHelpScreen){
						if (isLandscape){
							menuScreenGuiTex.texture = sim.landscapeMenuTex;
						}else{
							menuScreenGuiTex.texture = sim.portraitMenuTex;
						}
					}
					return;
				}
				
				isMenuVisible = true;
				menuScreenObj.active = true;
				
			}
		}
		
		// Swallows the release that ends a menu button click made in OnGUI, then clears the flag
		// so the next release is handled as usual.
		if (ignoreButtonUp){
			ignoreButtonUp = false;
			return;
		}
		
		// A release after a slider press still reaches the orbit handler; only lower-GUI and
		// rotator presses are kept from it.
		if (!inLowerGUI && !inRotator){
			orbitMouseHandler.OnButtonUp();
		}
		if (inRotator){
			rotatorMouseHandler.OnButtonUp();
		}
		// All routing flags are cleared after each release.
		inLowerGUI = false;	
		inRotator = false;
		sliderDown = false;
	}
	
	/// <summary>
	/// Runs every frame. Either side of 1024 or more selects the full GUI, and either side of 512
	/// or less selects the small GUI.
	/// </summary>
	void UpdateScreenOrientation ()
	{
		hasOrientation = false;
		
		/////////////
		// check isSimple GUI by screen width and height
		if (Screen.width >= 1024  || Screen.height >= 1024){
			isSimpleGUI = false;
		} else {
			isSimpleGUI = true;
		}
		if (Screen.width <= 512  || Screen.height <= 512){
			cellAnnotation.isSmallGUI = true;
		}else{
			cellAnnotation.isSmallGUI = false;
		}
		cellAnnotation.isSimpleGUI = isSimpleGUI;
		
		// Retina is set when a side exceeds 512 and neither side is 768: for example 960x640 gives
		// true, 1024x768 gives false and 480x320 gives false.
		if (Screen.width > 512  || Screen.height > 512){
			if (Screen.width == 768 || Screen.height == 768){
				isRetinaDisplay = false;
			} else {
				isRetinaDisplay = true;
			}
		} else {
			isRetinaDisplay = false;
		}
		cellAnnotation.isRetinaDisplay = isRetinaDisplay;
		
		// A known device orientation locks Screen.orientation to match; face-up, face-down and
		// unknown orientations fall through to the aspect test below.
		if (Input.deviceOrientation == DeviceOrientation.LandscapeLeft){
			Screen.orientation = ScreenOrientation.LandscapeLeft;
			SetLandscape();
			hasOrientation = true;
		} else if (Input.deviceOrientation == DeviceOrientation.LandscapeRight){
			Screen.orientation = ScreenOrientation.LandscapeRight;
			SetLandscape();
			hasOrientation = true;
		} else if (Input.deviceOrientation == DeviceOrientation.Portrait){
			Screen.orientation = ScreenOrientation.Portrait;
			SetPortrait();
			hasOrientation = true;
		} else if (Input.deviceOrientation == DeviceOrientation.PortraitUpsideDown){
			Screen.orientation = ScreenOrientation.PortraitUpsideDown;
			SetPortrait();
			hasOrientation = true;
		} 
		
		if (!hasOrientation){
			// Fallback by aspect ratio: a wider-than-tall screen uses the landscape layout.
			if (Screen.width > Screen.height){
				SetLandscape();
			} else {
				SetPortrait();
			}
			hasOrientation = true;
		}
		
		// hasOrientation is always true by this point, so the cameras turned off in Start come
		// back on during the first frame.
		if(hasOrientation){
			if (!sim.mainCamera.enabled){
				
				// enable the camera after orientation is checked
				sim.mainCamera.enabled = true;
				sim.backgroundCamera.enabled = true;
			}
		}
	}
	
	/// <summary>
	/// Chooses menu or help art, using the small textures below 1024, stretches the menu to the
	/// full screen, then rebuilds all hit rectangles from a reference layout scaled by sx and sy.
	/// </summary>
	void SetLandscape ()
	{
		isLandscape = true;

		if (isHelpScreen){
			if (Screen.width >= 1024  || Screen.height >= 1024){
				menuScreenGuiTex.texture = sim.landscapeHelpTex;
			} else {
				menuScreenGuiTex.texture = sim.smallLandscapeHelpTex;
			}
		}else{
			if (Screen.width >= 1024  || Screen.height >= 1024){
				menuScreenGuiTex.texture = sim.landscapeMenuTex;
			} else {
				menuScreenGuiTex.texture = sim.smallLandscapeMenuTex;
			}
		}
		
		newPixelInsetRect.x = 0;
		newPixelInsetRect.y = 0;
		newPixelInsetRect.width = Screen.width;
		newPixelInsetRect.height = Screen.height;
		menuScreenGuiTex.pixelInset = newPixelInsetRect;
		
		if (isSimpleGUI){
			// Reference layout of 480x320: the three menu columns are 158 units wide at x = 3, 161
			// and 319, so they sit side by side.
			float w = 480.0f;
			float h = 320.0f;
			
			sx = Screen.width / (w);
			sy = Screen.height / (h);
			
			animalMenuRect = new Rect( 3*sx, 42*sy, 158*sx, 198*sy);
			bacteriaMenuRect = new Rect( 161*sx, 42*sy, 158*sx, 198*sy);
			plantMenuRect = new Rect( 319*sx, 42*sy, 158*sx, 198*sy);
			
			backRect = new Rect(0, Screen.height-64*sy, 64*sx, 64*sy);
			helpRect = new Rect(208*sx, 244*sy, 60*sx, 60*sx);
			rateRect = helpRect;
			rateRect.x -= 125*sx;
			rateRect.y += 5*sy;
			rateRect.width = 120*sx;
			rateRect.height = 50*sy;
			feedRect = helpRect;
			feedRect.x += 65*sx;
			feedRect.y += 5*sy;
			feedRect.width = 120*sx;
			feedRect.height = 50*sy;
			// I removed the rate button in the web view.
			// its size is 0 and will not be clicked
			rateRect.x = -10;
			rateRect.y = -10;
			rateRect.width = 1;
			rateRect.height = 1;
			feedRect = rateRect;
			
			// The two link strips run along the bottom-left and bottom-right, 55 units below the
			// top of the help button.
			haRect = helpRect;
			haRect.x = 0*sx;
			haRect.y += 55*sy;
			haRect.height = 25*sy;
			haRect.width = 150*sx;
			
			drRect = helpRect;
			drRect.x = 330*sx;
			drRect.y += 55*sy;
			drRect.height = 25*sy;
			drRect.width = 150*sx;
			// On the help screen the help button moves 20 units down, and the link strips move 20
			// units up and grow taller, to fit the help art.
			if (isHelpScreen){
				helpRect.y += sy*20f;
				haRect.y -= sy*20f;
				haRect.height = 35*sy;
				drRect.y -= sy*20f;
				drRect.height = 35*sy;
			}
		} else {
			// Reference layout of 1024x768, with three 315-unit columns starting at x = 40.
			float w = 1024.0f;
			float h = 768.0f;
			
			sx = Screen.width / (w);
			sy = Screen.height / (h);
			animalMenuRect = new Rect( 40*sx, 105*sy, 315*sx, 560*sy);
			bacteriaMenuRect = new Rect( 355*sx, 105*sy, 315*sx, 560*sy);
			plantMenuRect = new Rect( 670*sx, 105*sy, 315*sx, 560*sy);
			
			backRect = new Rect(0, Screen.height-64*sy, 64*sx, 64*sy);
			helpRect = new Rect(480*sx, 683*sy, 64*sx, 64*sx);
			rateRect = helpRect;
			rateRect.x -= 180*sx;
			rateRect.width = 140*sx;
			feedRect = helpRect;
			feedRect.x += 105*sx;
			feedRect.width = 140*sx;
			// I removed the rate button in the web view.
			// its size is 0 and will not be clicked
			rateRect.x = -10;
			rateRect.y = -10;
			rateRect.width = 1;
			rateRect.height = 1;
			feedRect = rateRect;
			
			haRect = helpRect;
			haRect.x = 20*sx;
			haRect.width = 260*sx;
			drRect = helpRect;
			drRect.x = 744*sx;
			drRect.width = 260*sx;
		}
		
		/////////////
		// title text
		//
		if (isRetinaDisplay){
			newPixelInsetRect.x = (Screen.width-256)/2;
			newPixelInsetRect.y = (Screen.height-128);
			newPixelInsetRect.width = 256;
			newPixelInsetRect.height = 128;
		} else {
			newPixelInsetRect.x = (Screen.width-128)/2;
			newPixelInsetRect.y = Screen.height-64;
			newPixelInsetRect.width = 128;
			newPixelInsetRect.height = 64;			
		}
		sim.animalTitleText.pixelInset = newPixelInsetRect;		
		sim.plantTitleText.pixelInset = newPixelInsetRect;		
		sim.bacteriaTitleText.pixelInset = newPixelInsetRect;		
		
		/////////////
		// title bar
		newPixelInsetRect.x = 0;
		newPixelInsetRect.width = 1024;
		if (isRetinaDisplay){
			newPixelInsetRect.height = 128;
		}else{
			newPixelInsetRect.height = 64;
		}
		sim.titleBar.pixelInset = newPixelInsetRect;
		
		/////////////
		// title back
		if (isRetinaDisplay){
			newPixelInsetRect.x = 48;
			newPixelInsetRect.y += 14;
			newPixelInsetRect.width = 96;
			newPixelInsetRect.height = 96;
		} else {
			newPixelInsetRect.x = 24;
			newPixelInsetRect.y += 7;
			newPixelInsetRect.width = 48;
			newPixelInsetRect.height = 48;
		}
		sim.titleBack.pixelInset = newPixelInsetRect;
	}
	
	/// <summary>
	/// Mirrors SetLandscape for portrait, using 320x480 and 768x1024 reference layouts, where the
	/// three menu choices are stacked as rows instead of columns.
	/// </summary>
	void SetPortrait ()
	{
		isLandscape = false;

		if (isHelpScreen){
			if (Screen.width >= 1024  || Screen.height >= 1024){
				menuScreenGuiTex.texture = sim.portraitHelpTex;
			} else {
				menuScreenGuiTex.texture = sim.smallPortraitHelpTex;
			}
		}else{
			if (Screen.width >= 1024  || Screen.height >= 1024){
				menuScreenGuiTex.texture = sim.portraitMenuTex;
			} else {
				menuScreenGuiTex.texture = sim.smallPortraitMenuTex;
			}
		}
		
		newPixelInsetRect.x = 0;
		newPixelInsetRect.y = 0;
		newPixelInsetRect.width = Screen.width;
		newPixelInsetRect.height = Screen.height;
		menuScreenGuiTex.pixelInset = newPixelInsetRect;
		
		
		if (isSimpleGUI){
			float w = 320.0f;
			float h = 480.0f;
			
			sx = Screen.width / (w);
			sy = Screen.height / (h);
			
			// Each menu row is 100 reference units tall, starting at y = 45, 145 and 245, so the
			// rows sit edge to edge.
			animalMenuRect = new Rect(0, sy*45, sx*320, sy*100);
			bacteriaMenuRect = new Rect(0, sy*145, sx*320, sy*100);
			plantMenuRect = new Rect(0, sy*245, sx*320, sy*100);
			
			backRect = new Rect(0, Screen.height-64*sy, 64*sx, 64*sy);
			helpRect = new Rect(sx*256/2, sy*365, sx*64, sy*64);
			rateRect = helpRect;
			rateRect.x -= sx*120;
			rateRect.width = sy*115;
			feedRect = helpRect;
			feedRect.x += sx*70;
			feedRect.width = sy*115;
			
			haRect = helpRect;
			haRect.x = 0;
			haRect.height = sy*40;
			haRect.width = sx*125;
			haRect.y += sy*70;
			
			drRect = helpRect;
			drRect.x = sx*195;
			drRect.height = sy*40;
			drRect.width = sx*150;
			drRect.y += sy*70;
			
			// On the help screen, only the help button moves, 50 units down.
			if (isHelpScreen){
				helpRect.y += sy*50;
			}
		} else {
			float w = 768.0f;
			float h = 1024.0f;
			
			sx = Screen.width / (w);
			sy = Screen.height / (h);
			
			// The full-size rows are 245 units tall and start 255 units apart, which leaves a
			// 10-unit gap between rows.
			animalMenuRect = new Rect(sx*40, sy*105, sx*690, sy*245);
			bacteriaMenuRect = new Rect(sx*40, sy*360, sx*690, sy*245);
			plantMenuRect = new Rect(sx*40, sy*615, sx*690, sy*245);
			
			backRect = new Rect(0, Screen.height-64*sy, 64*sx, 64*sy);
			helpRect = new Rect(sx*704/2, sy*894, sx*64, sy*64);
			rateRect = helpRect;
			rateRect.x -= sx*180;
			rateRect.width = sy*140;
			feedRect = helpRect;
			feedRect.x += sx*105;
			feedRect.width = sy*140;
			
			haRect = helpRect;
			haRect.x = sx*20;
			haRect.width = sx*260;
			haRect.y += sy*70;
			
			drRect = helpRect;
			drRect.x = sx*488;
			drRect.width = sx*280;
			drRect.y += sy*70;
		}
		
		
		/////////////
		// title text
		//
		if (isRetinaDisplay){
			newPixelInsetRect.x = (Screen.width-256)/2;
			newPixelInsetRect.y = (Screen.height-128);
			newPixelInsetRect.width = 256;
			newPixelInsetRect.height = 128;
		} else {
			newPixelInsetRect.x = (Screen.width-128)/2;
			newPixelInsetRect.y = Screen.height-64;
			newPixelInsetRect.width = 128;
			newPixelInsetRect.height = 64;
		}
		sim.animalTitleText.pixelInset = newPixelInsetRect;		
		sim.plantTitleText.pixelInset = newPixelInsetRect;		
		sim.bacteriaTitleText.pixelInset = newPixelInsetRect;		
		
		/////////////
		// title bar
		newPixelInsetRect.x = 0;
		newPixelInsetRect.width = 1024;
		if (isRetinaDisplay){
			newPixelInsetRect.height = 128;
		}else{
			newPixelInsetRect.height = 64;
		}
		sim.titleBar.pixelInset = newPixelInsetRect;
		
		/////////////
		// title back
		if (isRetinaDisplay){
			newPixelInsetRect.x = 48;
			newPixelInsetRect.y += 14;
			newPixelInsetRect.width = 96;
			newPixelInsetRect.height = 96;
		} else {
			newPixelInsetRect.x = 24;
			newPixelInsetRect.y += 7;
			newPixelInsetRect.width = 48;
			newPixelInsetRect.height = 48;
		}
		sim.titleBack.pixelInset = newPixelInsetRect;
	}
	
	/// <summary>
	/// Layout is rebuilt every frame, so a rotation or resize takes effect without any event, and
	/// any isSimpleGUI value set in the inspector is replaced.
	/// </summary>
	void Update ()
	{
		UpdateScreenOrientation();
	}
	
	void OnGUI ()
	{
		//////////////
		// Menu
		//	The size of rectangles depends on the size of textures
		//  Be careful!
		if (isMenuVisible){
			// The direct cast throws if the simulation's camera user for this user is not an
			// OrbitCameraUser.
			OrbitCameraUser orbitCam = (OrbitCameraUser)user.GetSimulation().GetCameraUser(user);
			if (cellAnnotation.isConfigWindowVisible == false){
				cellAnnotation.isConfigWindowVisible = true;
			}
			
			// The buttons have no text, so the menu texture supplies their look. The else-if chain
			// runs at most one action per GUI event. Choosing a cell hides the menu, sets the cell
			// type, limits orbit picking to that cell's named layer, sends the camera home and
			// clears the hover organelle.
			if (!isHelpScreen && GUI.Button (animalMenuRect, string.Empty, sim.buttonGuiSkin.button)){
				isMenuVisible = false;
				cellAnnotation.isConfigWindowVisible = false;
				menuScreenObj.active = false;
				
				sim.SetCellType(sim.animalCellType);
				orbitMouseHandler.SetEntityLayerNumber(LayerMask.NameToLayer("Animal_Cell"));
				orbitCam.GoHome();
				ignoreButtonUp = true;
				hasCellWall = false;
				cellAnnotation.hoverOrganelle = null;
			} else if (!isHelpScreen && GUI.Button(plantMenuRect, string.Empty, sim.buttonGuiSkin.button)){
				isMenuVisible = false;
				cellAnnotation.isConfigWindowVisible = false;
				menuScreenObj.active = false;
				
				sim.SetCellType(sim.plantCellType);
				orbitMouseHandler.SetEntityLayerNumber(LayerMask.NameToLayer("Plant_Cell"));
				orbitCam.GoHome();
				ignoreButtonUp = true;
				hasCellWall = true;
				cellAnnotation.hoverOrganelle = null;
			} else if (!isHelpScreen && GUI.Button(bacteriaMenuRect, string.Empty, sim.buttonGuiSkin.button)){
				isMenuVisible = false;
				cellAnnotation.isConfigWindowVisible = false;
				menuScreenObj.active = false;
				
				sim.SetCellType(sim.bacteriaCellType);
				orbitMouseHandler.SetEntityLayerNumber(LayerMask.NameToLayer("Bacteria_Cell"));
				orbitCam.GoHome();
				ignoreButtonUp = true;
				hasCellWall = false;
				cellAnnotation.hoverOrganelle = null;
			} else if (!isHelpScreen && GUI.Button(helpRect, string.Empty, sim.buttonGuiSkin.button)){
				// This always assigns the large help texture; on screens below 1024, the next
				// Update's SetLandscape or SetPortrait replaces it with the small one.
				isHelpScreen = true;
				if (isLandscape){
					menuScreenGuiTex.texture = sim.landscapeHelpTex;
				}else{
					menuScreenGuiTex.texture = sim.portraitHelpTex;
				}
				ignoreButtonUp = true;
			} else if (isHelpScreen && GUI.Button(helpRect, string.Empty, sim.buttonGuiSkin.button)){
				isHelpScreen = false;
				if (isLandscape){
					menuScreenGuiTex.texture = sim.landscapeMenuTex;
				}else{
					menuScreenGuiTex.texture = sim.portraitMenuTex;
				}
				ignoreButtonUp = true;
			} else if (!isHelpScreen && GUI.Button(rateRect, string.Empty, sim.buttonGuiSkin.button)){
				Application.OpenURL ("http://itunes.apple.com/us/app/sample-app/id000000000?mt=8");
			} else if (!isHelpScreen && GUI.Button(feedRect, string.Empty, sim.buttonGuiSkin.button)){
				Application.OpenURL ("http://www.sponsor.example/education/feedback/form");
			} else if (GUI.Button(haRect, string.Empty, sim.buttonGuiSkin.button)){
				Application.OpenURL ("http://www.sponsor.example");
			} else if (GUI.Button(drRect, string.Empty, sim.buttonGuiSkin.button)){
				Application.OpenURL ("http://www.studio.example");
			}
			// Nothing else is drawn while the menu shows.
			return;
		}
		
		
		
		if (!isSimpleGUI){
			//////////////
			// Options Box
			texRect.width = 150;
			texRect.height= 175;
			texRect.x = 16;
			texRect.y = Screen.height-texRect.height-16;
			
			// The options box is drawn half transparent at the bottom left; GUI.color is reset so
			// the controls drawn after it are not tinted.
			GUI.color = new Color(1, 1, 1, 0.5f);
			GUI.DrawTexture(texRect, optionsBoxTex); 
			GUI.color = Color.white;

			// Options Text
			labelRect = texRect;
			labelRect.x += 45;
			labelRect.height = 50;
			GUI.Label(labelRect, "TEXT", labelGuiSkin.label);

			
			/////////////
			// Computer
			if (isComputer){
				
				
				texRect.x = Screen.width-165;
				GUI.color = new Color(1, 1, 1, 0.5f);
				GUI.DrawTexture(texRect, optionsBoxTex); 
				GUI.color = Color.white;
				
				// Options Text
				labelRect.x = Screen.width-140;
				GUI.Label(labelRect, "OPTIONS", labelGuiSkin.label);
				
			}
			
			/////////////
			// Text Box
		
			buttonTextRect.width = 135;
			buttonTextRect.height = 40;
			buttonTextRect.x = 24;
			buttonTextRect.y = Screen.height-115-buttonTextRect.height;
			if (cellAnnotation.textLevel == 0){
				GUI.Button(buttonTextRect, "Basic", guiSkinActive.button);
			}else if (GUI.Button(buttonTextRect, "Basic", guiSkin.button)){
				cellAnnotation.textLevel = 0;
			}
		
			buttonTextRect.x = 24;
			buttonTextRect.y = Screen.height-70-buttonTextRect.height;
			if (cellAnnotation.textLevel == 1){
				GUI.Button(buttonTextRect, "Intermediate", guiSkinActive.button);
			}else if (GUI.Button(buttonTextRect, "Intermediate", guiSkin.button)){
				cellAnnotation.textLevel = 1;
			}
			
			buttonTextRect.x = 24;
			buttonTextRect.y = Screen.height-25-buttonTextRect.height;
			if (cellAnnotation.textLevel == 2){
				GUI.Button(buttonTextRect, "Advanced", guiSkinActive.button);
			}else if (GUI.Button(buttonTextRect, "Advanced", guiSkin.button)){
				cellAnnotation.textLevel = 2;
			}
		}
		
		
		/////////////
		// Cell Wall
		buttonTextRect.x = Screen.width-150-16;
		buttonTextRect.y = 12;
		buttonTextRect.height = 40;
		buttonTextRect.width = 150;
		cellWallButtonGuiSkin = guiSkin;
		// On retina screens the cell wall button is larger and uses labelGuiSkin, which fits the
		// doubled size.
		if (isRetinaDisplay){
			buttonTextRect.x = Screen.width-250-16;
			buttonTextRect.y = 24;
			buttonTextRect.height = 80;
			buttonTextRect.width = 250;
			cellWallButtonGuiSkin = labelGuiSkin;
		}
		
		if (hasCellWall){
			// Drawn only on screens at least 480 pixels wide, or 960 for retina. With isComputer
			// it moves to the top row of the right options box.
			if ((!isRetinaDisplay && Screen.width >= 480) || (isRetinaDisplay && Screen.width >= 960)){
				// Put cell wall buttons right below the Options button
				if (isComputer){
					buttonTextRect.y = Screen.height-115-buttonTextRect.height;
				}
				
				
				
				// Showing or hiding the wall turns the "Cell Wall" object on or off and clears the
				// hover organelle.
				if (isCellWallVisible){
					if (GUI.Button(buttonTextRect, "Hide Cell Wall", cellWallButtonGuiSkin.button)){
						isCellWallVisible = false;
						cellWallObj.active = false;
						cellAnnotation.hoverOrganelle = null;
					}
				}else{
					if (GUI.Button(buttonTextRect, "Show Cell Wall", cellWallButtonGuiSkin.button)){
						isCellWallVisible = true;
						cellWallObj.active = true;
						cellAnnotation.hoverOrganelle = null;
					}
				}  
			}
		}
		
		
		if (isComputer){
			/////////////
			// Lock Button
			buttonTextRect.y = Screen.height-70-buttonTextRect.height;
			// isCellLocked and the camera's isLocked are always flipped together; OnRepaint and
			// the zoom slider also check isCellLocked.
			if (isCellLocked){
				if (GUI.Button(buttonTextRect, "Unlock the Cell", guiSkin.button)){
					isCellLocked = false;
					OrbitCameraUser lockCam = (OrbitCameraUser)user.GetSimulation().GetCameraUser(user);
					lockCam.isLocked = false;
				}
			}else{
				if (GUI.Button(buttonTextRect, "Lock the Cell", guiSkin.button)){
					isCellLocked = true;
					OrbitCameraUser lockCam = (OrbitCameraUser)user.GetSimulation().GetCameraUser(user);
					lockCam.isLocked = true;
				}
			}
			
			
			/////////////
			// Annotations
			buttonTextRect.y = Screen.height-25-buttonTextRect.height;
			if (cellAnnotation.showAnnotations){
				if (GUI.Button(buttonTextRect, "Hide Annotations", guiSkin.button)){
					cellAnnotation.showAnnotations = false;
				}
			}else{
				if (GUI.Button(buttonTextRect, "Show Annotations", guiSkin.button)){
					cellAnnotation.showAnnotations = true;
				}
			}
	
			/////////////
			// Zoom
			OrbitCameraUser orbitCam = (OrbitCameraUser)user.GetSimulation().GetCameraUser(user);
			// The slider ranges from 6 to 70 and always shows the camera's current zoom.
			// sliderRect is only placed in Start for the web build. A drag is dropped while the
			// cell is locked or the camera is retargeting.
			float val = GUI.VerticalSlider (sliderRect, orbitCam.zoomValue, 6, 70, guiSkin.verticalSlider, guiSkin.verticalSliderThumb);
			if ( !(isCellLocked || orbitCam.isRetargeting)){
				orbitCam.zoomValue = val;
			}
		}
		
	}

    /// <summary>
    /// Runs during a drag: it returns early for the menu, lower-GUI and slider presses, then sends
    /// the drag to the rotator or orbit handler unless the cell is locked.
    /// </summary>
    public override void OnRepaint()
    {
		if (mouseUser == null){
			return;
		}
		
		if (isMenuVisible){
			return;
		}
		
		if (inLowerGUI){
			return;
		}
		OrbitCameraUser orbitCam = (OrbitCameraUser ) user.GetSimulation().GetCameraUser(user);
		
		if (sliderDown){
			return;
        }

        if (inRotator)
        {
			mostRecentActivityTime = Time.time;		
			// Activity time is still refreshed while locked; only the rotation itself is held
			// back.
			if (!isCellLocked){
				rotatorMouseHandler.OnRepaint();
			}
		} else {
			if (mouseUser.IsButtonDown()){
				mostRecentActivityTime = Time.time;		
			}
			
			if (!isCellLocked){
				orbitMouseHandler.OnRepaint();
			}
        }
	
		// The camera target's world position is projected into screen coordinates on each repaint,
		// so the annotation follows the target.
		if (orbitCam.targetEntity != null){
			Camera cam = user.GetSimulation().GetCamera(user);
			entityPos = orbitCam.targetPos;
			
			cellAnnotation.annotationPos = cam.WorldToScreenPoint(entityPos);
		}
	}
}
