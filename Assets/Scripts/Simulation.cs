/*
 * Builds the simulation's runtime object tree in Awake and wires its parts together once a user
 * logs in. Awake parents grouping objects for the user, inputs, outputs and handlers under this
 * object, and adds one component per role: a User, an OrbitCameraUser, a MouseUser, a MouseInput,
 * a disabled Camera, an OrbitCameraHandler and a CellScreenMouseHandler. AddUser later links the
 * mouse and camera users to the user, the mouse input and their handlers, so it must run after
 * Awake has created them. SetCellType switches which layers the cameras and light render, and the
 * getters hand out the single shared instance of each part.
 */
using UnityEngine;

public class Simulation : MonoBehaviour {
	
	public Camera mainCamera;
	public Camera backgroundCamera;
	public Light mainLight;
	
	/// <summary>
	/// Set in Awake, then replaced by whichever User calls AddUser.
	/// </summary>
	private User user;
	private CameraUser cameraUser;
	private MouseUser mouseUser;
	private MouseInput mouseInput;
	private CameraHandler cameraHandler;
	private MouseHandler mouseHandler;	
	
	//cell type
	//0 = default undefined
	//1 = animal
	//2 = bacteria
	//3 = plant
	public int cellType;
	public bool isWeb;
	/// <summary>
	/// Codes set in Awake; SetCellType compares its argument against these.
	/// </summary>
	public int animalCellType;
	public int bacteriaCellType;
	public int plantCellType;
	
	//Cell Prefabs
	public GameObject animalCell;
	public GameObject plantCell;
	public GameObject bacteriaCell;
	
	//Textures	
	public Texture landscapeMenuTex;
	public Texture portraitMenuTex;
	public Texture landscapeHelpTex;
	public Texture portraitHelpTex;

	public Texture smallLandscapeMenuTex;
	public Texture smallPortraitMenuTex;
	public Texture smallLandscapeHelpTex;
	public Texture smallPortraitHelpTex;
	
	//GUI
	public GameObject titleBarObj;
	public GUITexture animalTitleText;
	public GUITexture plantTitleText;
	public GUITexture bacteriaTitleText;
	
	public GUITexture animalTitle2xText;
	public GUITexture plantTitle2xText;
	public GUITexture bacteriaTitle2xText;
	
	public GUITexture titleBar;
	public GUITexture titleBar2x;
	
	public GUITexture titleBack;
	public GUITexture titleBack2x;

	public GUISkin buttonGuiSkin;
	
	void Awake () {
			
		//set up the cell type values
		animalCellType = 1;
		bacteriaCellType = 2;
		plantCellType = 3;
		cellType = animalCellType; //set the cell type to animal cell
		isWeb = true;
		
		//set up the containers inside the Simulation object
		GameObject userHolder = new GameObject("User");
		userHolder.transform.position = Vector3.zero;
		userHolder.transform.parent = transform;
		
		GameObject cameraUserHolder = new GameObject("Camera User");
		cameraUserHolder.transform.position = Vector3.zero;
		cameraUserHolder.transform.parent = userHolder.transform;
		
		GameObject mouseUserHolder = new GameObject("Mouse User");
		mouseUserHolder.transform.position = Vector3.zero;
		mouseUserHolder.transform.parent = userHolder.transform;			
		
		GameObject inputHolder = new GameObject("Inputs");
		inputHolder.transform.position = Vector3.zero;
		inputHolder.transform.parent = transform;
		
		GameObject mouseInputHolder = new GameObject("Mouse Input");
		mouseInputHolder.transform.position = Vector3.zero;
		mouseInputHolder.transform.parent = inputHolder.transform;
		
		GameObject outputHolder = new GameObject("Outputs");
		outputHolder.transform.position = Vector3.zero;
		outputHolder.transform.parent = transform;
		
		GameObject cameraHolder = new GameObject("Camera");
		cameraHolder.transform.position = Vector3.zero;
		cameraHolder.transform.parent = outputHolder.transform;
		
		GameObject handlerHolder = new GameObject("Handlers");
		handlerHolder.transform.position = Vector3.zero;
		handlerHolder.transform.parent = transform;
		
		GameObject cameraHandlerHolder = new GameObject("Camera Handler");
		cameraHandlerHolder.transform.position = Vector3.zero;
		cameraHandlerHolder.transform.parent = handlerHolder.transform;
		
		GameObject mouseHandlerHolder = new GameObject("Mouse Handler");
		mouseHandlerHolder.transform.position = Vector3.zero;
		mouseHandlerHolder.transform.parent = handlerHolder.transform;

		
		user = userHolder.AddComponent<User>();
		// Created as an OrbitCameraUser, which RotatorMouseHandler relies on when it casts the
		// camera handler's camera user.
		cameraUser = cameraUserHolder.AddComponent<OrbitCameraUser>();
		mouseUser = mouseUserHolder.AddComponent<MouseUser>();
		mouseInput = mouseInputHolder.AddComponent<MouseInput>();
		// This camera is separate from mainCamera; GetCamera returns mainCamera, not this one.
		Camera camera = cameraHolder.AddComponent<Camera>();		

		//disable the cameras until all components are loaded as part of the initialization steps		
		camera.enabled = false;

		cameraHandler = cameraHandlerHolder.AddComponent<OrbitCameraHandler>();
		mouseHandler = mouseHandlerHolder.AddComponent<CellScreenMouseHandler>();

	}
	
	
	/// <summary>
	/// Reads only its argument, which shadows the cellType field, so the field is not changed here;
	/// a value matching none of the three codes leaves every mask as it was.
	/// </summary>
	public void SetCellType (int cellType) {
						
		//if the cell type is animal
		if (cellType == animalCellType) {
			// Each layer becomes one bit: if "Animal_Cell" were layer 8 and "GUI" layer 5, the
			// mask would be 256 | 32 = 288. A missing name gives -1, and 1 << -1 sets bit 31.
			mainCamera.cullingMask = 1 << LayerMask.NameToLayer( "Animal_Cell" ) | 1 << LayerMask.NameToLayer( "GUI" );
			backgroundCamera.cullingMask = 1 << LayerMask.NameToLayer( "Animal_Background" );
			mainLight.cullingMask = 1 << LayerMask.NameToLayer( "Animal_Cell" );
		} else if (cellType == plantCellType) {
			mainCamera.cullingMask = 1 << LayerMask.NameToLayer( "Plant_Cell" ) | 1 << LayerMask.NameToLayer( "GUI" );
			backgroundCamera.cullingMask = 1 << LayerMask.NameToLayer( "Plant_Background" );
			mainLight.cullingMask = 1 << LayerMask.NameToLayer( "Plant_Cell" );
		} else if (cellType == bacteriaCellType) {
			mainCamera.cullingMask = 1 << LayerMask.NameToLayer( "Bacteria_Cell" ) | 1 << LayerMask.NameToLayer( "GUI" );
			backgroundCamera.cullingMask = 1 << LayerMask.NameToLayer( "Bacteria_Background" );
			mainLight.cullingMask = 1 << LayerMask.NameToLayer( "Bacteria_Cell" );
		}
		
	}
	
	/// <summary>
	/// Always returns true. It assumes mouseUser, cameraUser, mouseInput, mouseHandler and
	/// cameraHandler already exist, which holds only once Awake has run.
	/// </summary>
	public bool AddUser(User newUser) {
		
		user = newUser;
		
		
		//Set the users to reference each other
		//mouse user to mouse input
		//camera user to camera
			
		mouseUser.SetUser(user);
		cameraUser.SetUser(user);
		
		mouseUser.SetMouseInput(mouseInput);
		mouseUser.SetMouseHandler(mouseHandler);
		
		cameraUser.SetCameraHandler(cameraHandler);
		
		return true;
	}

	/// <summary>
	/// The user argument is ignored; every caller gets the same shared instance, as with the other
	/// getters.
	/// </summary>
	public virtual MouseUser GetMouseUser(User user) {
		return mouseUser;
	}
	
	public virtual CameraUser GetCameraUser(User user) {
		return cameraUser;
	}
	
	public virtual MouseHandler GetMouseHandler(User user) {
		return mouseHandler;
	}	
	
	public virtual CameraHandler GetCameraHandler(User user) {
		return cameraHandler;
	}
	
	public virtual Camera GetCamera(User user) {
		// Returns the inspector-assigned mainCamera, the one whose culling mask SetCellType
		// changes.
		return mainCamera;
	}
	
}
