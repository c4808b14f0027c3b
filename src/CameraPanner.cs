/*
 * Pans the camera rig using WASD, the arrow keys, or the mouse resting in a band at the screen
 * edge, then clamps the position to a box around the origin. Panning runs only when unpaused (it
 * starts paused) and when TileRotator is not rotating, so panning and right-drag rotation never
 * share a frame. Any pan calls CancelCanvas on the world canvas. Pressing R recentres by resetting
 * the position, TileRotator's rotation and CameraController's zoom.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CameraPanner : MonoBehaviour
{
	private WorldCanvasManager worldCanvas;
	private Camera theCamera;
	private CameraController camController;

	/// <summary>
	/// Width in pixels of the screen-edge band that counts as touching an edge.
	/// </summary>
	private float diff = 10;

	private bool isPaused = true;

	private float speed = 50;

	/// <summary>
	/// Left/right move along world x and z together, while up/down follow this object's own up
	/// vector.
	/// </summary>
	private Vector3 HORIZ_VECTOR = new Vector3( 1, 0, 1);

	private const float MAX_VERTICAL = 35, MAX_HORIZONTAL = 50;

	void Awake()
	{
		worldCanvas = GetComponentInChildren<WorldCanvasManager>();
		theCamera = Camera.main;
		// Both lookups search this object and its children, so these components must sit under the
		// panner.
		camController = GetComponentInChildren<CameraController>();
	}

	void OnEnable()
	{
		TimeController.OnPauseToggled += UpdatePause;
	}
	void OnDisable()
	{
		TimeController.OnPauseToggled -= UpdatePause;
	}
	private void UpdatePause( bool paused ){
		isPaused = paused;
	}

	void Update()
	{
		if( !isPaused && !TileRotator.instance.IsRotating )
		{
			Pan();
		}
	}

	private void Pan()
	{
		bool
			panUp = Input.GetKey( KeyCode.W ) || Input.GetKey( KeyCode.UpArrow ) || TouchingTopScreen(),
			panLeft = Input.GetKey( KeyCode.A ) || Input.GetKey( KeyCode.LeftArrow ) || TouchingLeftScreen(),
			panDown = Input.GetKey( KeyCode.S ) || Input.GetKey( KeyCode.DownArrow ) || TouchingDownScreen(),
			panRight = Input.GetKey( KeyCode.D ) || Input.GetKey( KeyCode.RightArrow ) || TouchingRightScreen();

		if( panUp )
		{
			transform.position += transform.up * Time.deltaTime * speed;
			worldCanvas.CancelCanvas();
		}

		if( panLeft )
		{
			transform.position -= HORIZ_VECTOR * Time.deltaTime * speed;
			worldCanvas.CancelCanvas();
		}

		if( panDown )
		{
			transform.position -= transform.up * Time.deltaTime * speed;
			worldCanvas.CancelCanvas();
		}

		if( panRight )
		{
			transform.position += HORIZ_VECTOR * Time.deltaTime * speed;
			worldCanvas.CancelCanvas();
		}

		// The clamp runs every unpaused, non-rotating frame, even without input; for example, an x
		// of 60 becomes 50 and a y of -40 becomes -35.
		float
			x = Mathf.Clamp( transform.position.x, -MAX_HORIZONTAL, MAX_HORIZONTAL ),
			y = Mathf.Clamp( transform.position.y, -MAX_VERTICAL, MAX_VERTICAL ),
			z = Mathf.Clamp( transform.position.z, -MAX_HORIZONTAL, MAX_HORIZONTAL );
		transform.position = new Vector3( x, y, z );

		if( Input.GetKey( KeyCode.R ) )
		{
			RecentreCamera();
		}
	}

	public void RecentreCamera()
	{
		transform.position = Vector3.zero;
		TileRotator.instance.Reset();
		camController.ResetController();
	}

	private bool TouchingTopScreen()
	{
		return Input.mousePosition.y >= Screen.height - diff;
	}

	private bool TouchingLeftScreen()
	{
		return Input.mousePosition.x <= diff;
	}

	private bool TouchingDownScreen()
	{
		return Input.mousePosition.y <= diff;
	}

	private bool TouchingRightScreen()
	{
		return Input.mousePosition.x >= Screen.width - diff;
	}
}
