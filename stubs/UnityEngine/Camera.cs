// Stand-in for the Unity engine: Camera, an orthographic view (nothing is rendered).
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5f;

        public Color backgroundColor { get; set; }

        /// <summary>The first camera on an active object tagged "MainCamera"; null if none.</summary>
        public static Camera main
        {
            get
            {
                foreach (Camera cam in FindObjectsOfType<Camera>())
                {
                    if (cam.gameObject.tag == "MainCamera")
                    {
                        return cam;
                    }
                }
                return null;
            }
        }

        /// <summary>Screen pixels (x, y) and distance z in front of the camera to a world point: the screen
        /// is 2 * orthographicSize world units high, centred on the camera.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float unitsPerPixel = 2f * orthographicSize / Screen.height;
            Vector3 local = new Vector3((position.x - Screen.width / 2f) * unitsPerPixel,
                                        (position.y - Screen.height / 2f) * unitsPerPixel,
                                        position.z);
            return transform.position + transform.rotation * local;
        }

        /// <summary>A ray from the screen point on the camera's plane along the camera's forward axis.</summary>
        public Ray ScreenPointToRay(Vector3 pos)
        {
            Vector3 origin = ScreenToWorldPoint(new Vector3(pos.x, pos.y, 0f));
            return new Ray(origin, transform.rotation * Vector3.forward);
        }
    }
}
