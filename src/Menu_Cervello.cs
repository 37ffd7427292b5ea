/*
 * Toggles captions on a brain model. With captions on, the head and left lobe are deactivated, the
 * brain texture changes, and each child of every object tagged "Labels" gets a GUI label and a
 * leader line if it lies near enough to the camera. The static isLabels flag carries the state
 * across scene loads, and Start applies it. OnGUI both handles the toggle and places the labels
 * every call.
 */
using UnityEngine;

public class Menu_Cervello : MonoBehaviour {

public GUISkin customSkin;

private float Hratio;
private float Vratio;

public static bool isLabels;

private GameObject[] Labels;
public GameObject headObj;
public GameObject loboSXObj;
public Material brainMaterial;
public Texture myTex01;
public Texture myTex02;
private string showText;
private string hideText;

public AudioClip clickSound;

public GameObject controlObject;
void Start () {

Hratio = Screen.width / 640.0f;
Vratio = Screen.height / 960.0f;

if(!isLabels){

loboSXObj.active = true;
headObj.active = true;
brainMaterial.SetTexture("_MainTex", myTex01);

}

if(isLabels){

loboSXObj.active = false;
headObj.active = false;
brainMaterial.SetTexture("_MainTex", myTex02);

}

// Tagged objects are found only once, here, so groups created later get no captions.
Labels = GameObject.FindGameObjectsWithTag("Labels");

if(Script_Intro.myLang == "ITA"){
showText = "Mostra le didascalie";
hideText = "Nascondi le didascalie";
}

if(Script_Intro.myLang == "ENG"){
showText = "Show captions";
hideText = "Hide captions";
}

}

void OnGUI (){

    if(controlObject.renderer.enabled && !Script_ARScene.isCapturing){

        GUI.skin = customSkin;
        GUI.matrix = Matrix4x4.TRS( new Vector3(0, 0, 0), Quaternion.identity, new Vector3 (Hratio, Vratio, 1) );

        if( !isLabels ){

             if(GUI.Button (new Rect (120, 780, 400, 50), showText, "RoundButton") ){

                audio.PlayOneShot(clickSound);
                isLabels=true;
                loboSXObj.active = false;
                headObj.active = false;
                brainMaterial.SetTexture("_MainTex", myTex02);

             }

             // With captions off, each group's LineRenderer is disabled once for every child it
             // has.
             for(var b=0;b<Labels.Length;b++){
             foreach(Transform child in Labels[b].transform){
	((LineRenderer)Labels[b].GetComponent(typeof(LineRenderer))).enabled = false;
}
             }

        }

        if( isLabels ){

             if(GUI.Button (new Rect (120, 780, 400, 50), hideText, "RoundButton") ){

                audio.PlayOneShot(clickSound);
                isLabels=false;
                loboSXObj.active = true;
                headObj.active = true;
                brainMaterial.SetTexture("_MainTex", myTex01);

             }

            // The threshold is the squared camera distance to (0,20,0) plus 2%. With the camera at
            // (0,20,100) it is 10000 × 1.02 = 10200, so children closer than about 101 units get
            // labels.
            var maxDis = (new Vector3(0,20,0) - Camera.main.transform.position).sqrMagnitude*1.02f;
        
        for(var i=0;i<Labels.Length;i++){

        foreach(Transform child in Labels[i].transform){

var myDis = (child.position-Camera.main.transform.position).sqrMagnitude;

if(myDis < maxDis){

var screenPos = Camera.main.WorldToScreenPoint(child.position);
 
 // Screen x is divided by Hratio to return to 640x960 units. Y is flipped because
 // WorldToScreenPoint measures from the bottom while GUI measures from the top. The -75 and -25
 // offsets shift the 200x35 box from that point.
 GUI.Label(new Rect(screenPos.x/Hratio-75, (Camera.main.pixelHeight-screenPos.y)/Vratio-25, 200, 35), child.name, "Dida");

((LineRenderer)Labels[i].GetComponent(typeof(LineRenderer))).enabled = true;
((LineRenderer)Labels[i].GetComponent(typeof(LineRenderer))).SetPosition(1,child.localPosition);

}else{

((LineRenderer)Labels[i].GetComponent(typeof(LineRenderer))).enabled = false;

}

}

}


        }

    }

}
}
