/*
 * Lets the user switch a sandal material among three textures through an expandable on-screen
 * menu. The chosen texture is kept in a static field. Start validates it and applies it with
 * changeMaterial. OnGUI shows a title button that opens three item rows; picking one stores its
 * texture, closes the menu and reapplies the material.
 */
using UnityEngine;

public class Menu_Sandali : MonoBehaviour {

public GUISkin customSkin;

private float Hratio;
private float Vratio;

private bool isMenu;
private string menuText;
private string itemText;

public Material shoeMaterial;
public Texture myTex01;
public Texture myTex02;
public Texture myTex03;

/// <summary>
/// A static field of its own, separate from other menus. It keeps the last pick when the scene
/// reloads.
/// </summary>
public static Texture myTexture;

public AudioClip clickSound;

public GameObject controlObject;
void Start () {

// A GUI rect in 640x960 units fills the whole screen once scaled by these ratios; on 960x1440 both
// are 1.5.
Hratio = Screen.width / 640.0f;
Vratio = Screen.height / 960.0f;

isMenu = false;
// Falls back to the first texture when the stored one is null or matches none of the three.
if(myTexture!=myTex01 && myTexture!=myTex02 && myTexture!=myTex03) myTexture = myTex01;
changeMaterial();

}
void OnGUI (){

    if(controlObject.renderer.enabled && !Script_ARScene.isCapturing){

        GUI.skin = customSkin;
        GUI.matrix = Matrix4x4.TRS( new Vector3(0, 0, 0), Quaternion.identity, new Vector3 (Hratio, Vratio, 1) );

        // The labels are reassigned on every OnGUI call, so a language change shows at once. Any
        // other language code keeps the previous strings.
        if(Script_Intro.myLang == "ITA"){
        menuText = "Modelli";
        itemText = "Modello";
        }

        if(Script_Intro.myLang == "ENG"){
        menuText = "Models";
        itemText = "Model";
        }

        // The 400x10 strip sits at y 830, the bottom edge of both the collapsed title and the last
        // item row.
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
        
        // Outside the ARShowcase_Menu scene the camera controls are left as they are.
        if(Application.loadedLevelName == "ARShowcase_Menu") ((Script_CameraControls)Camera.main.GetComponent(typeof(Script_CameraControls))).enabled = !isMenu;

    }

}

/// <summary>
/// Replaces the "_MainTex" texture on the shared material asset, so every renderer using it
/// changes.
/// </summary>
public void changeMaterial(){

shoeMaterial.SetTexture("_MainTex",myTexture);

}

}
