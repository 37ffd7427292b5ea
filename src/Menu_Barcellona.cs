/*
 * Lets the user pick one of three textures for a chair material from an on-screen menu drawn over
 * the AR view. Start checks the static choice and applies it. OnGUI draws a collapsed title button
 * that expands into three item buttons, and each item stores its texture in the static field,
 * closes the menu and calls changeMaterial. Nothing is drawn unless controlObject is rendered and
 * no capture is running.
 */
using UnityEngine;

public class Menu_Barcellona : MonoBehaviour {

public GUISkin customSkin;

private float Hratio;
private float Vratio;

private bool isMenu;
private string menuText;
private string itemText;

public Material chairMaterial;
public Texture myTex01;
public Texture myTex02;
public Texture myTex03;

/// <summary>
/// Static, so the choice outlives this component and Start reapplies it when the scene loads again.
/// </summary>
public static Texture myTexture;

public AudioClip clickSound;

public GameObject controlObject;
void Start () {

// Scale factors from a 640x960 layout: a 1280x1920 screen gives 2.0 and 2.0, so the GUI matrix
// doubles every rect below.
Hratio = Screen.width / 640.0f;
Vratio = Screen.height / 960.0f;

isMenu = false;
// A null or unrelated static texture falls back to the first option, so the material always gets
// one of the three.
if(myTexture!=myTex01 && myTexture!=myTex02 && myTexture!=myTex03) myTexture = myTex01;
changeMaterial();

}
void OnGUI (){

    if(controlObject.renderer.enabled && !Script_ARScene.isCapturing){

        GUI.skin = customSkin;
        GUI.matrix = Matrix4x4.TRS( new Vector3(0, 0, 0), Quaternion.identity, new Vector3 (Hratio, Vratio, 1) );

        // If myLang is neither value, both texts keep their previous values, which are null at
        // first.
        if(Script_Intro.myLang == "ITA"){
            menuText = "Finiture";
            itemText = "Finitura";
        }

        if(Script_Intro.myLang == "ENG"){
            menuText = "Finishes";
            itemText = "Finish";
        }
        GUI.Box(new Rect(120,830,400,10), " " , "button");

        if(!isMenu){

             if(GUI.Button (new Rect (120, 780, 400, 50), menuText, "MenuTitle") ){

                audio.PlayOneShot(clickSound);
                isMenu = true;

             }

        }else{

             if(GUI.Button (new Rect (120, 600, 400, 50), menuText, "MenuTitle") ){

                audio.PlayOneShot(clickSound);
                isMenu = false;

             }
             if(GUI.Button (new Rect (120, 650, 400, 60), itemText + " #1", "subButton") ){

                audio.PlayOneShot(clickSound);
                isMenu = false;
                myTexture = myTex01;
                changeMaterial();
             }
             if(GUI.Button (new Rect (120, 710, 400, 60), itemText + " #2", "subButton") ){

                audio.PlayOneShot(clickSound);
                isMenu = false;
                myTexture = myTex02;
                changeMaterial();
             }
             if(GUI.Button (new Rect (120, 770, 400, 60), itemText + " #3", "subButton") ){

                audio.PlayOneShot(clickSound);
                isMenu = false;
                myTexture = myTex03;
                changeMaterial();
             }

        }

        // In the ARShowcase_Menu scene, camera controls are switched off while the menu is open
        // and back on once it closes.
        if(Application.loadedLevelName == "ARShowcase_Menu") ((Script_CameraControls)Camera.main.GetComponent(typeof(Script_CameraControls))).enabled = !isMenu;

    }
}

public void changeMaterial(){

chairMaterial.SetTexture("_MainTex",myTexture);

}

}
