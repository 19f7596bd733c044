/*
 * Caps the frame rate at 60 and sizes the window from DataManager's saved scale when the camera
 * wakes, so DataManager must already exist. A scale of 0 means fullscreen at a square resolution
 * of the screen's height; any other value multiplies Constants.WIDTH and Constants.HIGH. Both
 * paths set orthographic size 64 and save the scale back.
 */
using UnityEngine;


public class PixelCamera : MonoBehaviour
{
	[HideInInspector]
	public Camera _camera;
	private static PixelCamera _instance;

	public bool showFPS = true;

	public static PixelCamera Instance
	{
		get { return _instance; }
	}
	
	void Awake()
	{

		Application.targetFrameRate = 60;

		if (_instance == null)
		{
			_instance = this;
		}
		this._camera = GetComponent<Camera>();

		ApplyFormulaPixelPerfect();
	}
	
	


	public void SetFullscreen(){


		this._camera.orthographicSize = 64;
		
		Screen.SetResolution(Screen.currentResolution.height, Screen.currentResolution.height, false);
		Screen.SetResolution(Screen.currentResolution.height, Screen.currentResolution.height, true);

		DataManager.Instance.SetxXScale ( 0);

	}
	
	public void SetxX(int _scale){


		this._camera.orthographicSize = 64;
		
		// Scale 3 opens a window three times the Constants size in each direction.
		Screen.SetResolution(Constants.WIDTH * _scale,Constants.HIGH * _scale, false);

		DataManager.Instance.SetxXScale ( _scale);
	
	}

	public void ApplyFormulaPixelPerfect(){
		
		_camera = GetComponent<Camera> ();

		if (DataManager.Instance.xXScale == 0) {
			SetFullscreen();
		} else {
			SetxX (DataManager.Instance.xXScale);
		}


	}

	
}
