/*
 * Plays a clip forward or backward to open and close an exploded view of a model, driven by one
 * toggle button. The static flag records the state and Start uses it to restore the matching pose.
 * OnGUI offers the open or close button, and each click flips the flag.
 */
using UnityEngine;

public class Menu_Beretta92 : MonoBehaviour {

public GUISkin customSkin;

private float Hratio;
private float Vratio;

/// <summary>
/// Static, so the exploded state survives reloading the scene.
/// </summary>
public static bool isExploded;
private string openText;
private string closeText;

public AudioClip clickSound;

public GameObject controlObject;
void Start () {

Hratio = Screen.width / 640.0f;
Vratio = Screen.height / 960.0f;

if(!isExploded) animation["Take 001"].time = 0;

if( isExploded ){

// The time is set to the clip length before playing, so the model starts in the fully exploded
// pose.
animation["Take 001"].time = animation["Take 001"].length;
animation.Play("Take 001");

}

if(Script_Intro.myLang == "ITA"){
            openText = "Apri vista esploso";
            closeText = "Chiudi vista esploso";
        }

if(Script_Intro.myLang == "ENG"){
            openText = "Open exploded view";
            closeText = "Close exploded view";
        }

}
void OnGUI (){

    if(controlObject.renderer.enabled && !Script_ARScene.isCapturing){

        GUI.skin = customSkin;
        GUI.matrix = Matrix4x4.TRS( new Vector3(0, 0, 0), Quaternion.identity, new Vector3 (Hratio, Vratio, 1) );

        // A button is drawn only while the clip time reads 0.
        if(!isExploded && animation["Take 001"].time == 0 ){

             if(GUI.Button (new Rect (120, 780, 400, 50), openText, "RoundButton") ){

                audio.PlayOneShot(clickSound);
                animation["Take 001"].speed = 1;
                animation["Take 001"].time = 0;
                animation.Play("Take 001");
                isExploded=true;

             }

        }

        if( isExploded && animation["Take 001"].time == 0 ){

             if(GUI.Button (new Rect (120, 780, 400, 50), closeText, "RoundButton") ){

                audio.PlayOneShot(clickSound);
                // A speed of -1 starting from the clip's end plays it backwards, reassembling the
                // model.
                animation["Take 001"].speed = -1;
                animation["Take 001"].time = animation["Take 001"].length;
                animation.Play("Take 001");
                isExploded=false;

             }

        }

    }

}
}
