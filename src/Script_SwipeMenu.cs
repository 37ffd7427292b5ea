/*
 * Runs a swipeable carousel along the bottom of the screen that steps through items described in
 * the ARShowcase text resource. OnGUI draws the previous, current and next titles at offsets from
 * MenuPosX, and animates MenuPosX toward MenuNextX after a swipe or arrow press. It then commits
 * the move by stepping currItem with wrap-around. Committing schedules loadObject, which swaps the
 * shown model and uses ZoomExtens to set the camera.
 */
using System;
using UnityEngine;

public class Script_SwipeMenu : MonoBehaviour {

	public GUISkin customSkin;
	float Hratio;
	float Vratio;

	/// <summary>
	/// Static, so the slide position and the selected item persist across LoadLevel, and Start
	/// resumes on the same item.
	/// </summary>
	public static float MenuPosX = 118;
	public static float MenuNextX = 118;
	public static int currItem = 1;
	string myXMLString;

	Rect MenuArea;
	float LastMouseDownTime = 0;
	int LastMouseX;

	public int NumberOfItems = 1;
	int prevItem;
	int nextItem = 2;

	GameObject ObjToLoad;
	
	public Texture2D ARIco;
	public Texture2D SpotIco;
	public Texture2D SelSpotIco;
	
	public GUITexture background;
	
	public AudioClip clickSound;
	bool isMenuActive;
	
	public void Awake () {
		Resources.UnloadUnusedAssets();
		GC.Collect();
	}

	public void Start () {

		// The GUI is laid out for a 640x960 design, and GUI.matrix scales it to the real screen by
		// these ratios.
		Hratio = Screen.width / 640f;
		Vratio = Screen.height / 960f;
		
		TextAsset info = Resources.Load("ARShowcase") as TextAsset;
		myXMLString = info.text;
		
		// The neighbours of the current item wrap, as in OnGUI.
		prevItem = currItem - 1;
		if (prevItem < 1) prevItem = NumberOfItems;
		nextItem = currItem + 1;
		if (nextItem > NumberOfItems) nextItem = 1;
		loadObject();
		
		background.pixelInset = new Rect(-Screen.width/2, -Screen.height/2, Screen.width, Screen.height);
	}

	public void OnGUI () {
		
		if (Script_Help.isWindow == false) {

			GUI.skin = customSkin;
			GUI.matrix = Matrix4x4.TRS(new Vector3(0,0,0), Quaternion.identity, new Vector3(Hratio,Vratio,1));
			
	        MenuArea = new Rect(120*Hratio, 0, 404*Hratio, 120*Vratio);
	        // show next  or prev item when swipe
			if ((Time.time - LastMouseDownTime) < 0.4f && Event.current.type == EventType.Repaint) MenuPosX = Mathf.Lerp(MenuNextX, MenuPosX, 0.93f);
			// After 0.4 s with the button released, the slide is committed. A target of 522 steps
			// back one item and -286 steps forward, wrapping between 1 and NumberOfItems, and both
			// positions reset to 118.
			if ((Time.time - LastMouseDownTime) > 0.4f && !Input.GetMouseButton(0) && MenuPosX != MenuNextX) {
				if (MenuNextX > 0) currItem = currItem - 1;
				if (MenuNextX < 0) currItem = currItem + 1;
				if (currItem > (NumberOfItems)) currItem = 1;
				if (currItem < 1) currItem = NumberOfItems;
				prevItem = currItem - 1;
				if (prevItem < 1) prevItem = NumberOfItems;
				nextItem = currItem + 1;
				if (nextItem > NumberOfItems) nextItem = 1;
				MenuPosX = 118;
				MenuNextX = 118;
				audio.PlayOneShot(clickSound);
				Invoke("loadObject", 0.2f);
				}	
				
			// Titles sit 404 units apart, so 118-404 = -286 and 118+404 = 522 are the targets that
			// bring a neighbour into the centre slot.
			GUI.Label(new Rect(MenuPosX-404, 840, 404, 120), readXMLTag("Item_"+prevItem+".Title"+"."+Script_Intro.myLang), "MenuItem");
			GUI.Label(new Rect(MenuPosX, 840, 404, 120), readXMLTag("Item_"+currItem+".Title"+"."+Script_Intro.myLang), "MenuItem");
			
			GUI.Label(new Rect(MenuPosX+27, 870, 350, 80), readXMLTag("Item_"+currItem+"."+Script_Intro.myLang));

			GUI.Label(new Rect(MenuPosX+404, 840, 404, 120), readXMLTag("Item_"+nextItem+".Title"+"."+Script_Intro.myLang), "MenuItem");
		
			for (int i = 1; i <= NumberOfItems; i++) {
				// Centres the row of dots, spaced 20 units apart. With 5 items, xoff is
				// (640-100)/2 = 270.
				int xoff = ((640 - NumberOfItems*20)/2);
				if (i != currItem) GUI.Box(new Rect(xoff + 20*(i-1), 940, 12, 12), SpotIco);
				if (i == currItem) GUI.Box(new Rect(xoff + 20*(i-1), 940, 12, 12), SelSpotIco);				
				}
			
			// MenuArea is in scaled screen pixels measured from the bottom, as Input.mousePosition
			// is. New swipes are accepted only while no slide is under way.
			if ((MenuNextX == MenuPosX) && MenuArea.Contains(Input.mousePosition)) {
				if (Input.GetMouseButtonDown(0)) {
					LastMouseDownTime = Time.time;
					LastMouseX = (int)Input.mousePosition.x;
					isMenuActive = true;
					}	
				if ((Input.GetAxis("Mouse X") != 0) && isMenuActive == true) {
						
					// Any jump of more than 10 pixels between samples sets the target.
					if ((Input.mousePosition.x - LastMouseX) > 10) MenuNextX = 522;
					if ((Input.mousePosition.x - LastMouseX) < -10) MenuNextX = -286;
					LastMouseX = (int)Input.mousePosition.x;
					}
				}

				if (Input.GetMouseButtonUp(0)) isMenuActive = false;

			if ((MenuNextX == MenuPosX) && GUI.Button(new Rect(120, 860, 40, 80), "<", "box")) {
				MenuNextX = 522;
				}

			if ((MenuNextX == MenuPosX) && GUI.Button(new Rect(480, 860, 40, 80), ">", "box")) {
				MenuNextX = -286;
				} 
				
			if (GUI.Button(new Rect(0, 840, 120, 120), ARIco)) {
				audio.PlayOneShot(clickSound);
				Application.LoadLevel("ARShowcase_Scene");
				}				
			}
		}


	public void loadObject() {
		Destroy(ObjToLoad);
		ObjToLoad = (GameObject)Instantiate(Resources.Load(readXMLTag("Item_"+currItem+".Name")));
		GetComponent<Script_CameraControls>().isZoomed = false;
		camera.fieldOfView = GetComponent<Script_CameraControls>().FOVNormal;
		ZoomExtens();
	}

public string readXMLTag(string myTag) {
    // Find Tag start and end positions
	int indexTagStart = myXMLString.IndexOf("<"+myTag+">") + (myTag.Length+2);
	int indexTagEnd = myXMLString.IndexOf("</"+myTag+">");

	// Read from XML
	return myXMLString.Substring(indexTagStart, (indexTagEnd-indexTagStart));
	}

	public void ZoomExtens() {
		// The camera distance is six times the scaled collider radius. For example, radius 0.5 at
		// scale 2 gives 6.
		float maxBound = ((SphereCollider)ObjToLoad.GetComponent(typeof(SphereCollider))).radius * ObjToLoad.transform.localScale.x;
		GetComponent<Script_CameraControls>().x = 290;
		GetComponent<Script_CameraControls>().newX = 20;
		GetComponent<Script_CameraControls>().camSpeed = 0.5f;
		GetComponent<Script_CameraControls>().camDistance = maxBound * 6;
		GetComponent<Script_CameraControls>().defaultDummyPos = ((SphereCollider)ObjToLoad.GetComponent(typeof(SphereCollider))).center;
	}
}
