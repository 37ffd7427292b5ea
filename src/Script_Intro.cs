/*
 * Draws the start screen laid out on a 640x960 grid. Each flag button stores a language code in
 * the static myLang, which the other scripts read, and then loads the menu scene.
 */
using UnityEngine;

public class Script_Intro : MonoBehaviour
{
	public GUISkin customSkin;
	float Hratio;
	float Vratio;
	public AudioClip clickSound;	
	public Texture2D background;
	public Texture2D splash;
	public Texture2D flagITA;
	public Texture2D flagENG;
	public static string myLang = "ITA";
	
	void Start()
	{
		Hratio = Screen.width / 640.0f;
        Vratio = Screen.height / 960.0f;
	}
	

	void OnGUI()
	{	
		if(!Script_Help.isWindow)
		{
			GUI.skin = customSkin;
	    	GUI.matrix = Matrix4x4.TRS( new Vector3( 0, 0, 0 ), Quaternion.identity, new Vector3( Hratio, Vratio, 1 ) );
			GUI.DrawTexture(new Rect(0, 0,640,960), background);			
			// Keeps the splash's aspect under the uneven GUI scale; on a 640x1136 screen,
			// 720*(1/1.183) gives about 608 units, with the bottom edge at 840, above the flags.
			float splashScaled = 720 * (Hratio / Vratio);
			GUI.DrawTexture(new Rect(0, 840 - splashScaled,640,splashScaled), splash);
			if (GUI.Button(new Rect(180,860,80,80), flagITA,"box"))
			{
				audio.PlayOneShot(clickSound);	
				myLang = "ITA";
				Application.LoadLevel("ARShowcase_Menu");	
			}		
			if (GUI.Button(new Rect(380,860,80,80), flagENG,"box"))
			{
				audio.PlayOneShot(clickSound);
				myLang = "ENG";
				Application.LoadLevel("ARShowcase_Menu");
			}
		}
    }
	
}
