/*
 * Sizes a GUITexture as a square pad at fixed pixel offsets, keeps the pad's bounds and center
 * matched to it on every GUI pass, and turns pad input into a rotation for an optional target.
 */
using UnityEngine;

public class Joypad : MonoBehaviour {
	
	public GUITexture guiTex;
	
	public Rect padBounds;
	
	private Vector2 padCenter;
	private Vector2 mousePt;
	
	private bool isMouseDown;
	
	Vector2 padDir = new Vector2();
	
	Vector2 mousePtRadius = new Vector2();
	
	public GameObject joypadObj;
	
	public GameObject test;
	
	Rect texRect;
	
	public float scaleX;
	public float scaleY;
	
	void Awake()
	{
		scaleX = 1.0f;
		scaleY = 1.0f;
		
		guiTex = this.GetComponent<GUITexture> ();
		padBounds = guiTex.pixelInset;   
		padCenter.Set (padBounds.x + (padBounds.width/2), padBounds.y + (padBounds.height/2));
	}
	
	void OnGUI (){
		texRect.x = -274.0f*scaleX;
		texRect.y = -237.0f*scaleY;
		
		// The square follows the larger scale, so scaleX 1 and scaleY 2 give 430 by 430.
		if(scaleX < scaleY)
		{
			texRect.width = 215.0f * scaleY;
			texRect.height = 215.0f * scaleY;
		}
		else
		{
			texRect.width = 215.0f * scaleX;
			texRect.height = 215.0f * scaleX;
		}
		
		guiTex.pixelInset = texRect;
		padBounds = guiTex.pixelInset;
		padCenter.x = padBounds.x + (padBounds.width/2);
		padCenter.y = padBounds.y + (padBounds.height/2);
	}
	
	public void SetPadDirection(float padX, float padY)
	{
		// Input is scaled by ten, so padX 1 and padY 1 give pitch -10 and yaw 170 degrees.
		padX*= 10.0f;
		padY*= 10.0f;
		
		Quaternion rotation = Quaternion.Euler(-padY, 180.0f - padX, 0.0f);
		
		if(test != null) test.transform.localRotation = rotation;
	}
}
