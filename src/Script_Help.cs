/*
 * Shows a help button in the bottom-right corner and, when it is pressed, a full-screen window
 * whose title, description and help text come from the text resource in the current language. The
 * static isWindow flag is read by the other scripts, which skip drawing their own GUI while it is
 * set. The window offers a marker download link, language flags and an OK button that clears the
 * flag.
 */
using UnityEngine;

public class Script_Help : MonoBehaviour
{
	public GUISkin customSkin;
	float Hratio;
	float Vratio;
	public AudioClip clickSound;	
	public Texture2D helpIcon;
	public static bool isWindow;
	public Texture2D flagITA;
	public Texture2D flagENG;
	string myXMLString;
	
	void Start()
	{
		TextAsset MyTxtAsset = (TextAsset)Resources.Load("ARShowcase");
		myXMLString = MyTxtAsset.text;
		Hratio = Screen.width / 640.0f;
        Vratio = Screen.height / 960.0f;
		isWindow = false;
	}
	

	void OnGUI()
	{	
		GUI.skin = customSkin;
    	GUI.matrix = Matrix4x4.TRS( new Vector3( 0, 0, 0 ), Quaternion.identity, new Vector3( Hratio, Vratio, 1 ) );
		GUI.depth = 0;	
		if(!isWindow)
		{
			if (GUI.Button(new Rect(520,840,120,120), helpIcon))
			{
				audio.PlayOneShot(clickSound);	
				isWindow = true;
			}
		}
		
		if(isWindow)
		{
			GUI.Window(0, new Rect(0, 100, 640, 860), WindowHelp, readXMLTag("Title." + Script_Intro.myLang));
			// Fills the 100-unit strip above the window.
			GUI.Box(new Rect(0,0,640,100)," ","button");
		}
	}

	
	public void WindowHelp(int windowID)
	{
		GUI.Label(new Rect(20,50,590,250), readXMLTag("Descr." + Script_Intro.myLang));
		GUI.Label(new Rect(20,290,590,500), readXMLTag("Help." + Script_Intro.myLang),"Help");
		if (GUI.Button(new Rect(30,650,380,80), "AR Marker Download"))
		{
			audio.PlayOneShot(clickSound);	
			Application.OpenURL("http://www.studio.example/_apps/ARShowcase_Marker.pdf");
		}			
		if (GUI.Button(new Rect(430,650,80,80), flagITA,"box"))
		{
			audio.PlayOneShot(clickSound);	
			// A language change shows on the next GUI pass, since every label is read again each
			// frame.
			Script_Intro.myLang = "ITA";
		}
		if (GUI.Button(new Rect(530,650,80,80), flagENG,"box"))
		{
			audio.PlayOneShot(clickSound);	
			Script_Intro.myLang = "ENG";
		}	
		if (GUI.Button(new Rect(30,750,580,80), "OK"))
		{
			audio.PlayOneShot(clickSound);	
			isWindow = false;			
		}
	}
	
	
    public string readXMLTag(string myTag)
	{
         // Uses the same lookup as the AR scene: it returns the content between the first matching
         // opening and closing tags.
         int startIndex = myXMLString.IndexOf("<" + myTag + ">") + (myTag.Length) + 2;
         int endIndex = myXMLString.IndexOf("</" + myTag + ">");
         return myXMLString.Substring(startIndex, endIndex - startIndex);
    }
	
}
