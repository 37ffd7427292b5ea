/*
 * Offers a menu of three lamp colors and writes the chosen one to a material. The static myColor
 * holds the choice, and Start reapplies it through changeColor. OnGUI swaps between a collapsed
 * title button and an expanded list; choosing an item sets the color, closes the list and calls
 * changeColor. The GUI is drawn only while controlObject is rendered and no capture runs.
 */
using UnityEngine;

public class Menu_Lampada : MonoBehaviour {

public GUISkin customSkin;

private float Hratio;
private float Vratio;

private bool isMenu;
private string menuText;
private string itemText;

public Material lampMaterial;
/// <summary>
/// The initial value equals item #1, so before any choice the lamp shows the first color.
/// </summary>
public static Color myColor = new Color(0.36f,0.36f,0.36f);

public AudioClip clickSound;

public GameObject controlObject;
void Start () {

// Both ratios map the fixed 640x960 layout onto the real screen; a 320x480 screen gives 0.5 on
// each axis.
Hratio = Screen.width / 640.0f;
Vratio = Screen.height / 960.0f;

isMenu = false;
changeColor();

}
void OnGUI (){

    if(controlObject.renderer.enabled && !Script_ARScene.isCapturing){

        GUI.skin = customSkin;
        GUI.matrix = Matrix4x4.TRS( new Vector3(0, 0, 0), Quaternion.identity, new Vector3 (Hratio, Vratio, 1) );

        if(Script_Intro.myLang == "ITA"){
            menuText = "Colori";
            itemText = "Colore";
        }

        if(Script_Intro.myLang == "ENG"){
            menuText = "Colors";
            itemText = "Color";
        }

        // A thin 400x10 strip at y 830, just below the collapsed title button, which spans y 780
        // to 830.
        GUI.Box(new Rect(120,830,400,10), " " , "button");

        if(!isMenu){

             if(GUI.Button (new Rect (120, 780, 400, 50), menuText, "MenuTitle") ){

                audio.PlayOneShot(clickSound);
                isMenu = true;

             }

        }else{

             // When expanded, the title moves up to y 600 and closes the list. The three items
             // fill y 650 to 830 in 60-unit rows.
             if(GUI.Button (new Rect (120, 600, 400, 50), menuText, "MenuTitle") ){

                audio.PlayOneShot(clickSound);
                isMenu = false;

             }

             if(GUI.Button (new Rect (120, 650, 400, 60), itemText + " #1", "subButton") ){

                audio.PlayOneShot(clickSound);
                isMenu = false;
                myColor = new Color(0.36f,0.36f,0.36f);
                changeColor();

             }
             if(GUI.Button (new Rect (120, 710, 400, 60), itemText + " #2", "subButton") ){

                audio.PlayOneShot(clickSound);
                isMenu = false;
                myColor = new Color(0.12f,0.24f,0.39f);
                changeColor();

             }
             if(GUI.Button (new Rect (120, 770, 400, 60), itemText + " #3", "subButton") ){

                audio.PlayOneShot(clickSound);
                isMenu = false;
                myColor = new Color(0.43f,0.10f,0.10f);
                changeColor();

             }

        }

        // Camera controls are disabled while the list is open, but only in the ARShowcase_Menu
        // scene.
        if(Application.loadedLevelName == "ARShowcase_Menu") ((Script_CameraControls)Camera.main.GetComponent(typeof(Script_CameraControls))).enabled = !isMenu;

    }
}

public void changeColor(){

// Writes to the material's "_BaseColor" property, so it has an effect only if the material's
// shader exposes that name.
lampMaterial.SetColor("_BaseColor",myColor);

}

}
