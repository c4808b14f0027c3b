/*
 * Zooms the main camera and a separate UI camera together by changing their orthographic size from
 * the mouse wheel and the plus/minus keys. The component starts paused and only zooms once
 * TimeController.OnPauseToggled reports unpaused; it listens to that event only while enabled.
 * Awake captures the starting size and this object's rotation so that ResetController can restore
 * both. CameraPanner calls ResetController when recentring.
 */
using UnityEngine;
using System;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

[ RequireComponent( typeof( Camera ) ) ]
public class CameraController : MonoBehaviour
{
	private const String MOUSE_SCROLL = "Mouse ScrollWheel";

	// Camera controls
	private const float
		MIN_ORTHO = 15f,
		MAX_ORTHO = 60f;
	[ SerializeField ] private float
		scrollSpeed = 2f,
		buttonSpeed = 0.5f,
		rotationSpeed = 5f;

	[ SerializeField ] private LayerMask mask;

	[ SerializeField ] private Camera uiCamera;
	private WorldCanvasManager worldCanvas;

	// Components, movement
	private Camera theCamera;
	/// <summary>
	/// orthoSize holds the unclamped target from the latest step; only its clamped value reaches
	/// either camera.
	/// </summary>
	private float
		orthoSize,
		yaw;
	private float initialOrthoSize;
	private Quaternion initialRotation;

	private bool isPaused = true;

	public bool IsRotating { get; private set; }

	void Awake()
	{
		worldCanvas = Camera.main.GetComponentInChildren<WorldCanvasManager>();
		theCamera = Camera.main;
		yaw = transform.eulerAngles.y;
		// Read from Camera.main, not necessarily the camera on this object, and restored to both
		// cameras by ResetController.
		initialOrthoSize = theCamera.orthographicSize;
		initialRotation = transform.rotation;
	}

	void OnEnable()
	{
		TimeController.OnPauseToggled += SetPause;
	}
	void OnDisable()
	{
		TimeController.OnPauseToggled -= SetPause;
	}
	private void SetPause( bool paused ){
		isPaused = paused;
	}

	public void ResetController()
	{
		theCamera.orthographicSize = initialOrthoSize;
		uiCamera.orthographicSize = initialOrthoSize;
		transform.rotation = initialRotation;
	}

	void Update()
	{
		if( !isPaused )
		{
			HandleZoomInput();
		}
	}

	private void HandleZoomInput()
	{
		float mouseScroll = Input.GetAxis( MOUSE_SCROLL );
		bool
			plus = Input.GetKey( KeyCode.Plus ) || Input.GetKey( KeyCode.KeypadPlus ),
			minus = Input.GetKey( KeyCode.Minus ) || Input.GetKey( KeyCode.KeypadMinus );

		// Scroll out - zoom
		if( mouseScroll > 0 )
		{
			// Wheel and key steps apply independently and can stack in one frame. For example,
			// size 30 with wheel up and plus held gives 30 - 2 = 28, then 28 - 0.5 = 27.5. A size
			// of 16 with wheel up gives 14, which is clamped to 15.
			orthoSize = theCamera.orthographicSize - scrollSpeed;
			theCamera.orthographicSize = Mathf.Clamp( orthoSize, MIN_ORTHO, MAX_ORTHO );
			uiCamera.orthographicSize = Mathf.Clamp( orthoSize, MIN_ORTHO, MAX_ORTHO );
		}
		// Scroll in - dezoom
		else if( mouseScroll < 0 )
		{
			orthoSize = theCamera.orthographicSize + scrollSpeed;
			theCamera.orthographicSize = Mathf.Clamp( orthoSize, MIN_ORTHO, MAX_ORTHO );
			uiCamera.orthographicSize = Mathf.Clamp( orthoSize, MIN_ORTHO, MAX_ORTHO );
		}

		// Plus button - zoom
		if( plus )
		{
			// Key zoom steps by buttonSpeed each frame the key is held, with no deltaTime scaling.
			orthoSize = theCamera.orthographicSize - buttonSpeed;
			theCamera.orthographicSize = Mathf.Clamp( orthoSize, MIN_ORTHO, MAX_ORTHO );
			uiCamera.orthographicSize = Mathf.Clamp( orthoSize, MIN_ORTHO, MAX_ORTHO );
		}
		// Minus button - dezoom
		else if ( minus )
		{
			orthoSize = theCamera.orthographicSize + buttonSpeed;
			theCamera.orthographicSize = Mathf.Clamp( orthoSize, MIN_ORTHO, MAX_ORTHO );
			uiCamera.orthographicSize = Mathf.Clamp( orthoSize, MIN_ORTHO, MAX_ORTHO );
		}
	}
}
