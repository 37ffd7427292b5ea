/*
 * Opens and closes a car's doors by playing the "Portiera" clip forward or in reverse from a
 * single toggle button. The static isOpened flag remembers the state across scene loads. Start
 * puts the clip at its end when the doors were left open.
 */
using UnityEngine;

public class Menu_Fiat500 : MonoBehaviour {

public GUISkin customSkin;

private float Hratio;
private float Vratio;

public static bool isOpened;
private string openText;
private string closeText;

public AudioClip clickSound;

public GameObject controlObject;
void Start () {

Hratio = Screen.width / 640.0f;
Vratio = Screen.height / 960.0f;

// With the flag off, the clip is rewound to the closed pose without playing.
if(!isOpened) animation["Portiera"].time = 0;

if( isOpened ){

animation["Portiera"].time = animation["Portiera"].length;
animation.Play("Portiera");

}

if(Script_Intro.myLang == "ITA"){
            openText = "Apri le portiere";
            closeText = "Chiudi le portiere";
        }

if(Script_Intro.myLang == "ENG"){
            openText = "Open car doors";
            closeText = "Close car doors";
        }

}
void OnGUI (){
    
    if(controlObject.renderer.enabled && !Script_ARScene.isCapturing){

        GUI.skin = customSkin;
        GUI.matrix = Matrix4x4.TRS( new Vector3(0, 0, 0), Quaternion.identity, new Vector3 (Hratio, Vratio, 1) );

        // A button appears only while the clip time reads 0.
        if(!isOpened && animation["Portiera"].time == 0 ){

             if(GUI.Button (new Rect (120, 780, 400, 50), openText, "RoundButton") ){

                audio.PlayOneShot(clickSound);

animation["Portiera"].speed = 1;
animation["Portiera"].time = 0;
animation.Play("Portiera");

                isOpened=true;

             }

        }

        if( isOpened && animation["Portiera"].time == 0 ){

             if(GUI.Button (new Rect (120, 780, 400, 50), closeText, "RoundButton") ){

                audio.PlayOneShot(clickSound);

// Running at speed -1 from the clip's full length plays it backwards, closing the doors.
animation["Portiera"].speed = -1;
animation["Portiera"].time = animation["Portiera"].length;
animation.Play("Portiera");

                isOpened=false;

             }

        }

    }

}
}
