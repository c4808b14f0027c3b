/*
 * Orbits this object around the world origin's vertical axis while the right mouse button is held,
 * driven by horizontal mouse movement. It starts paused and follows TimeController.OnPauseToggled.
 * CameraPanner reads IsRotating to block panning during a drag. The static instance holds
 * whichever TileRotator ran Awake last, and Reset restores the rotation captured in Awake.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TileRotator : MonoBehaviour
{
	// Camera controls
	[ SerializeField ] private float
		rotationSpeed = 5f;

	[ SerializeField ] private LayerMask mask;
	public static TileRotator instance;

	private WorldCanvasManager worldCanvas;

	// Components, movement
	private Camera theCamera;
	private float
		yaw;
	private Quaternion initialRotation;

	private bool isPaused = true;
	public bool IsRotating { get; private set; }

	void Awake()
	{
		instance = this;
		worldCanvas = Camera.main.GetComponentInChildren<WorldCanvasManager>( true );
		print( "AWAKE. worldCanvas? " + worldCanvas + ", camera? " + Camera.main );
		theCamera = Camera.main;
		yaw = transform.eulerAngles.y;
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

	void Update()
	{
		if( !isPaused )
		{
			HandleCameraRotate();
		}
	}

	public void Reset()
	{
		transform.rotation = initialRotation;
	}

	private void HandleCameraRotate()
	{
		if( Input.GetMouseButton( 1 ) )
		{
			IsRotating = true;
			worldCanvas.CancelCanvas();
			// yaw is this frame's angle in degrees, not an accumulated heading; for example, a
			// Mouse X of 0.4 at speed 5 turns by -2 degrees.
			yaw = -rotationSpeed * Input.GetAxis( "Mouse X" );
			transform.RotateAround( Vector3.zero, Vector3.up, yaw );
		}
		else
		{
			IsRotating = false;
		}
	}

	/// <summary>
	/// Returns the position of the object first hit by a ray along the camera's forward axis on the
	/// mask layers, or Vector3.zero if nothing is hit within 100000 units.
	/// </summary>
	private Vector3 GetCentredTile()
	{
		Vector3 result = Vector3.zero;
		RaycastHit hit;
		Vector3
			pos = theCamera.transform.position,
			dir = theCamera.transform.forward;
		if( Physics.Raycast( pos, dir, out hit, 100000, mask ) )
		{
			result = hit.transform.position;
		}
		return result;
	}
}
