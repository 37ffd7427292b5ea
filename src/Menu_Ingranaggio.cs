/*
 * Rotates a panel between two angles: -90° about X when closed and 120° when open. Start snaps it
 * to the angle for the static isOpened flag, and OnGUI eases it there each frame after a click.
 * Start also hides any object named RotationPlane and raises Script_CameraControls.yMin to 20.
 * OnDestroy undoes both, so they hold only while this component exists.
 */
using UnityEngine;

public class Menu_Ingranaggio : MonoBehaviour {

public GUISkin customSkin;

private float Hratio;
private float Vratio;

/// <summary>
/// Static, so the panel's state survives reloading the scene.
/// </summary>
public static bool isOpened;
private string openText;
private string closeText;

public AudioClip clickSound;

public GameObject controlObject;
void Start () {

Hratio = Screen.width / 640.0f;
Vratio = Screen.height / 960.0f;

if(isOpened) controlObject.transform.localRotation = Quaternion.Euler(120, 0, 0);
if(!isOpened) controlObject.transform.localRotation = Quaternion.Euler(-90, 0, 0);

if(Script_Intro.myLang == "ITA"){
            openText = "Apri il pannello";
            closeText = "Chiudi il pannello";
        }

if(Script_Intro.myLang == "ENG"){
            openText = "Open the panel";
            closeText = "Close the panel";
        }

if(GameObject.Find("RotationPlane")) GameObject.Find("RotationPlane").renderer.enabled = false;
Script_CameraControls.yMin = 20;

}

void OnDestroy(){

    if(GameObject.Find("RotationPlane")) GameObject.Find("RotationPlane").renderer.enabled = true;
    Script_CameraControls.yMin = 0;

}

void OnGUI (){

    if(controlObject.renderer.enabled && !Script_ARScene.isCapturing){

        GUI.skin = customSkin;
        GUI.matrix = Matrix4x4.TRS( new Vector3(0, 0, 0), Quaternion.identity, new Vector3 (Hratio, Vratio, 1) );

        if( !isOpened ){

             if(GUI.Button (new Rect (120, 780, 400, 50), openText, "RoundButton") ){

                isOpened=true;

             }

        }

        if( isOpened ){

             if(GUI.Button (new Rect (120, 780, 400, 50), closeText, "RoundButton") ){

                isOpened=false;

             }

        }

        // OnGUI can be called several times per frame, so the slerp runs on the repaint event
        // alone, once per frame.
        if(isOpened && Event.current.type == EventType.Repaint) controlObject.transform.localRotation = Quaternion.Slerp (controlObject.transform.localRotation, Quaternion.Euler(120, 0, 0), Time.deltaTime * 2);
        // Each frame moves a fraction Time.deltaTime × 2 of the remaining angle. At 60 fps that is
        // about 0.033, so the motion slows as it nears the target.
        if(!isOpened && Event.current.type == EventType.Repaint) controlObject.transform.localRotation = Quaternion.Slerp (controlObject.transform.localRotation, Quaternion.Euler(-90, 0, 0), Time.deltaTime * 2);

    }

}
}
