/*
 * Runs the AR viewing scene. On start it reads a text resource, takes the current menu item's name
 * from it and instantiates that prefab under the marker object. Each GUI pass then draws a back
 * button and a photo button laid out on a 640x960 grid and scaled to the screen. The photo button
 * starts a coroutine that waits for the frame to finish, crops the screen above the bottom button
 * bar, writes a PNG and on Android passes it to the gallery. A double-click samples the colour
 * under the pointer and toggles a tinted marker mask, and the static isCapturing flag is set only
 * while a screenshot is in progress.
 */
using UnityEngine;
using System.Collections;

public class Script_ARScene : MonoBehaviour
{
	public GUISkin customSkin;
	float Hratio;
	float Vratio;
	string myXMLString;
	public AudioClip PhotoSound;	
	public AudioClip clickSound;
	public AudioClip colorSound;
	public Texture2D Background;
	public Texture2D PhotoIco;
	public Texture2D BackIco;
	public GameObject MarkerMask;
	GameObject ObjToLoad;
	string path;
	
	public static bool isCapturing;	

    void Start()
	{
		// Android screenshots are written into this subfolder of persistentDataPath, so it has to
		// exist before takeScreenshot writes there.
		if(Application.platform == RuntimePlatform.Android)
			System.IO.Directory.CreateDirectory(Application.persistentDataPath + "/ARShowcase");
		TextAsset MyTxtAsset = (TextAsset)Resources.Load("ARShowcase");
		myXMLString = MyTxtAsset.text;
		ObjToLoad = (GameObject)Instantiate(Resources.Load(readXMLTag("Item_" + Script_SwipeMenu.currItem + ".Name")));
		ObjToLoad.transform.parent = GameObject.Find("FrameMarker13").transform;
		// Zero scale hides the mask until the first double-click toggles it in captureColor.
		MarkerMask.transform.localScale = Vector3.zero;
		// These factors map the 640x960 layout to the real screen; on a 1280x1920 screen both are
		// 2, so a 120-unit button is drawn 240 pixels tall.
		Hratio = Screen.width / 640.0f;
        Vratio = Screen.height / 960.0f;
		isCapturing = false;
	}
	

    void OnGUI()
    {	
		if(!Script_Help.isWindow)
		{
			GUI.skin = customSkin;
	    	GUI.matrix = Matrix4x4.TRS( new Vector3( 0, 0, 0 ), Quaternion.identity, new Vector3( Hratio, Vratio, 1 ) );		
			if (GUI.Button(new Rect(0,840,120,120), BackIco))
			{
				audio.PlayOneShot(clickSound);
				Application.LoadLevel("ARShowcase_Menu");
			}
			if (GUI.Button(new Rect(118,840,404,120), PhotoIco))
				StartCoroutine(prepareScreenshot());
			Event e = Event.current;
			if(e.isMouse)
				if(e.type == EventType.MouseDown)
					if(e.clickCount == 2)
						StartCoroutine(captureColor());
		}
    }


	IEnumerator prepareScreenshot() 
	{
		isCapturing = true;
		// Waiting for end of frame lets rendering complete, so ReadPixels copies the drawn image
		// and not a partial one.
		yield return new WaitForEndOfFrame();
		
		string path = takeScreenshot();
		if(Application.platform == RuntimePlatform.Android)
			EtceteraAndroid.saveImageToGallery(path, "ARShowcase");
		isCapturing = false;
	}
	
	
	public string takeScreenshot()
	{
		audio.PlayOneShot(PhotoSound);	
		
		// The height leaves out the 120-unit bottom bar, so with Vratio 2 on a 1920-pixel screen
		// the image is 1680 pixels tall. ReadPixels counts y from the bottom, so starting at
		// 120*Vratio skips the buttons.
		Texture2D image = new Texture2D(Screen.width, (int)(Screen.height - 120 * Vratio), TextureFormat.RGB24, false);
		image.ReadPixels(new Rect(0, 120 * Vratio, Screen.width, Screen.height - 120 * Vratio), 0,0, false);
		byte[] val = image.EncodeToPNG();
		Destroy(image);
		
		string myDate = System.DateTime.Now.ToString().Replace("/","_").Replace(":","-");
		
		// This is the desktop path; the two checks below replace it on Android and iPhone.
		path = System.IO.Path.Combine(Application.dataPath, "ARShowcase_" + myDate + ".png");		
		if(Application.platform == RuntimePlatform.Android)
			path = System.IO.Path.Combine(Application.persistentDataPath, "ARShowcase/ARShowcase_" + myDate + ".png");
		if(Application.platform == RuntimePlatform.IPhonePlayer)
			path = System.IO.Path.Combine(Application.persistentDataPath, "ARShowcase_" + myDate + ".png");
		System.IO.File.WriteAllBytes(path, val);
		return path;
	}
	
	
	IEnumerator captureColor() 
	{
		audio.PlayOneShot(colorSound);
		
		Texture2D myPixl= new Texture2D(10, 10, TextureFormat.RGB24, false);

        yield return new WaitForEndOfFrame();
		
		// Reads a 10x10 block centred on the pointer, and averaging its 100 pixels smooths out
		// single-pixel noise.
		myPixl.ReadPixels(new Rect(Input.mousePosition.x - 5, Input.mousePosition.y - 5, 10, 10), 0, 0, false);

        Color32[] texColors = myPixl.GetPixels32();

        int total = texColors.Length;

        int r = 0;
        int g = 0;
        int b = 0;

        for(int i = 0; i < total; i++)
        {
           r += texColors[i].r;
           g += texColors[i].g;
           b += texColors[i].b;
        }

        // Integer division truncates, so a red sum of 12345 over 100 pixels gives 123.
        Color32 averageColor = new Color32((byte)(r / total), (byte)(g / total), (byte)(b / total),0);

		if(MarkerMask.transform.localScale == Vector3.zero)
			MarkerMask.transform.localScale = new Vector3(0.14f,0,0.14f);
		else
			MarkerMask.transform.localScale = Vector3.zero;

		MarkerMask.renderer.material.SetColor("_EmisColor",averageColor);

		Destroy(myPixl);
	}
	
	
    public string readXMLTag(string myTag)
	{
         // Adding the tag length plus 2 skips the angle brackets: for "Item_3.Name" (11
         // characters) the opening tag is 13 characters, so the content starts right after it. The
         // result is the text between the first opening tag and the first closing tag.
         int startIndex = myXMLString.IndexOf("<" + myTag + ">") + (myTag.Length) + 2;
         int endIndex = myXMLString.IndexOf("</" + myTag + ">");
         return myXMLString.Substring(startIndex, endIndex - startIndex);
     }
}
