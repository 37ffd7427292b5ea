/*
 * Orbits the camera around a dummy object. One-finger drags, or left-mouse drags in the editor,
 * outside the bottom menu strip set a rotation delta that decays each frame to give inertia. The
 * camera is placed camDistance back along the rotated view from the dummy. Pinch gestures and
 * double-clicks switch a zoomed state, which eases the field of view and the dummy position toward
 * either the zoomed or the default targets.
 */
using UnityEngine;

public class Script_CameraControls : MonoBehaviour
{
	public GameObject camDummy;
	public float camDistance = 700f;
	public static float yMin = 0f;
	public float yMax = 85f;
	float menuHeight;	
	public float camSpeed;
	public float x ;
	public float newX;
    float y;
	float newY;
	public int FOVNormal = 35;
	public int FOVZoomed = 15;
	public float smooth = 5;
	public bool isZoomed;
	Vector3 newDummyPos = new Vector3(0,0,0);
	public Vector3 defaultDummyPos = new Vector3(0,0,0);


	void Start()
	{
		// This is the 120-unit menu bar's height in pixels; touches below it are left to the
		// buttons.
		menuHeight = 120 * (Screen.height / 960.0f);
		x = transform.eulerAngles.y;
        y = transform.eulerAngles.x;
	}
	

	void LateUpdate()
	{		
		if(Input.touchCount == 1)
			if(Input.GetTouch(0).position.y > menuHeight)
				if(Input.GetTouch(0).deltaPosition.x != 0 || Input.GetTouch(0).deltaPosition.y != 0)
				{
					newX = Input.GetTouch(0).deltaPosition.x;
					newY = Input.GetTouch(0).deltaPosition.y;
					camSpeed = 1.0f;
				}
				
		if(Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor)
			if(Input.GetMouseButton(0))	
				if(Input.mousePosition.y > menuHeight)
					if(Input.GetAxis("Mouse X") != 0 || Input.GetAxis("Mouse Y") != 0)
					{
						newX = Input.GetAxis("Mouse X") * 4;
						newY = Input.GetAxis("Mouse Y") * 2;
						camSpeed = 1.0f;
					}

		x += newX * camSpeed;
        y -= newY * camSpeed;
        // Clamping pitch between yMin and yMax degrees stops the camera from flipping over.
        y = Mathf.Clamp (y, yMin, yMax);
        
		Quaternion rotation = Quaternion.Euler(y, x, 0);
		Vector3 position = rotation * new Vector3 (0.0f, 0.0f, -camDistance) + camDummy.transform.position;
	
        transform.rotation = rotation;
        transform.position = position;
		
		// Inertia: speed falls by 10% each frame and is set to zero after about 44 frames, once it
		// drops below 0.01.
		camSpeed *= 0.9f;
		if(camSpeed < 0.01f)
			camSpeed = 0;


		if (Input.touchCount == 2)
        {
			camSpeed = 0;
			
			Vector2 tp0 = Input.GetTouch(0).position - Input.GetTouch(1).position;
			// This is the distance between the two touches one frame ago. If it grew by more than
			// 5 pixels the view zooms in, and if it shrank by more than 5 it zooms out.
			Vector2 tp1 = Input.GetTouch(0).position - Input.GetTouch(0).deltaPosition
						 - (Input.GetTouch(1).position - Input.GetTouch(1).deltaPosition);
			float deltaMagnitude = tp0.magnitude - tp1.magnitude;	
			
			if(deltaMagnitude > 5)
				isZoomed = true;		
			if(deltaMagnitude < -5)
				isZoomed = false;
				
			Vector2 t = (Input.GetTouch(0).position + Input.GetTouch(1).position) / 2;		
			if(!isZoomed)
				newDummyPos = camera.ScreenToWorldPoint( new Vector3(t.x, t.y, camDistance) );
		}

		
		if(isZoomed)
		{
			// The lerp factor is deltaTime*smooth, so at 50 fps with smooth 5 each frame covers
			// 10% of the remaining gap.
			camera.fieldOfView = Mathf.Lerp( camera.fieldOfView, FOVZoomed, Time.deltaTime * smooth );
			camDummy.transform.position = Vector3.Lerp( camDummy.transform.position, newDummyPos, Time.deltaTime * smooth );			
		}
		
		if(!isZoomed)
		{	
			camera.fieldOfView = Mathf.Lerp( camera.fieldOfView, FOVNormal, Time.deltaTime * smooth );
			camDummy.transform.position = Vector3.Lerp( camDummy.transform.position, defaultDummyPos, Time.deltaTime * smooth );
		}		
	}

	
	void OnGUI()
	{	
		if(Input.mousePosition.y > menuHeight)
		{
			Event e = Event.current;
			if(e.isMouse)
				if(e.type == EventType.MouseDown)
					if(e.clickCount == 2)
					{
						camSpeed = 0;
						// The target point is taken only when entering zoom, using the pointer
						// position before the flag flips.
						if(!isZoomed)
							newDummyPos = camera.ScreenToWorldPoint( new Vector3( Input.mousePosition.x, Input.mousePosition.y, camDistance) );
						isZoomed = !isZoomed;
					}
		}
		
	}
}
