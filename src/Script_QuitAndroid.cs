/*
 * Asks for confirmation when Escape is pressed, which on Android is the back key, unless the help
 * window is open. The static isQuitting flag keeps the dialog on screen across GUI passes until OK
 * quits or NO clears it.
 */
using UnityEngine;

public class Script_QuitAndroid : MonoBehaviour
{

	public GUISkin customSkin;
	float Hratio;
	float Vratio;
	public AudioClip clickSound;
	public static bool isQuitting;
	
	
	void Start()
	{
		Hratio = Screen.width / 640.0f;
        Vratio = Screen.height / 960.0f;
		isQuitting = false;
	}
	

	void OnGUI()
	{
		if(!Script_Help.isWindow)
		{
			GUI.skin = customSkin;
	    	GUI.matrix = Matrix4x4.TRS( new Vector3( 0, 0, 0 ), Quaternion.identity, new Vector3( Hratio, Vratio, 1 ) );
			
			if(!isQuitting)
				if (Input.GetKey(KeyCode.Escape))
				{
					audio.PlayOneShot(clickSound);
	      			isQuitting = true;        	
				}
				
			if(isQuitting)
				if(Script_Intro.myLang == "ITA")				
	        		GUI.Window(0,new Rect(70,400,500,180), WindowQuit,"Sei sicuro di voler uscire?");
					
			if(isQuitting)
				if(Script_Intro.myLang == "ENG")
	        		GUI.Window(0,new Rect(70,400,500,180), WindowQuit,"Are You sure You want to Quit?");
		}
    }

	
	 public void WindowQuit(int windowID)
	{
		// Coordinates in this method are relative to the window, not the screen.
		if (GUI.Button(new Rect(30,80,210,80), "OK"))
		{
			audio.PlayOneShot(clickSound);
			Application.Quit();	
		}		
		if (GUI.Button(new Rect(260,80,210,80), "NO"))
		{
			audio.PlayOneShot(clickSound);
			isQuitting = false;
		}		
	}
	
}
