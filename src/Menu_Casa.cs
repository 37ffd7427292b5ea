/*
 * Steps a house model through three visibility stages: everything shown, roof hidden, then roof
 * and first floor hidden. The static visibilityStep holds the stage. Each click in OnGUI advances
 * it and calls showHide, which applies it by scaling the parts. Start calls showHide so a reloaded
 * scene reflects the stored stage.
 */
using UnityEngine;

public class Menu_Casa : MonoBehaviour {

public GUISkin customSkin;

private float Hratio;
private float Vratio;

/// <summary>
/// Cycles 0, 1, 2, 0. Because it is static, the stage persists across scene loads.
/// </summary>
public static int visibilityStep;
private string hideRoofText;
private string hideFloorText;
private string restoreText;
public GameObject roofObj;
public GameObject floorObj;

public AudioClip clickSound;

public GameObject controlObject;
void Start () {

Hratio = Screen.width / 640.0f;
Vratio = Screen.height / 960.0f;

showHide();

if(Script_Intro.myLang == "ITA"){
            hideRoofText = "Nascondi il tetto";
            hideFloorText = "Nascondi il primo piano";
            restoreText = "Ripristina la visibilità";
        }

if(Script_Intro.myLang == "ENG"){
            hideRoofText = "Hide the roof";
            hideFloorText = "Hide the first floor";
            restoreText = "Restore visibility";
        }

}
void OnGUI (){

    if(controlObject.renderer.enabled && !Script_ARScene.isCapturing){

        GUI.skin = customSkin;
        GUI.matrix = Matrix4x4.TRS( new Vector3(0, 0, 0), Quaternion.identity, new Vector3 (Hratio, Vratio, 1) );

        // Each block checks the value set by the previous one, so one click advances exactly one
        // step, while the others only match on a later OnGUI call.
        if( visibilityStep==0 ){

             if(GUI.Button (new Rect (120, 780, 400, 50), hideRoofText, "RoundButton") ){

                audio.PlayOneShot(clickSound);
                visibilityStep=1;
                showHide();

             }

        }

        if( visibilityStep==1 ){

             if(GUI.Button (new Rect (120, 780, 400, 50), hideFloorText, "RoundButton") ){

                audio.PlayOneShot(clickSound);
                visibilityStep=2;
                showHide();

             }

        }

        if( visibilityStep==2 ){

             if(GUI.Button (new Rect (120, 780, 400, 50), restoreText, "RoundButton") ){

                audio.PlayOneShot(clickSound);
                visibilityStep=0;
                showHide();

             }

        }

    }

}

/// <summary>
/// Hides a part by scaling it to zero instead of deactivating it. A visibilityStep outside 0 to 2
/// leaves both scales as they were.
/// </summary>
public void showHide(){

if(visibilityStep==0){

roofObj.transform.localScale = new Vector3(1,1,1);
floorObj.transform.localScale = new Vector3(1,1,1);

}

if(visibilityStep==1){

roofObj.transform.localScale = new Vector3(0,0,0);
floorObj.transform.localScale = new Vector3(1,1,1);

}

if(visibilityStep==2){

roofObj.transform.localScale = new Vector3(0,0,0);
floorObj.transform.localScale = new Vector3(0,0,0);

}

}
}
