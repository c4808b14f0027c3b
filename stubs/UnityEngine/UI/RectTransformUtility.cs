// Stand-in for the Unity engine: RectTransformUtility, screen points into a RectTransform's space.
namespace UnityEngine
{
    public static class RectTransformUtility
    {
        /// <summary>
        /// The screen point relative to the rect's position (a plain offset; no camera projection
        /// is done). Always succeeds.
        /// </summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            Vector3 origin = rect.position;
            localPoint = new Vector2(screenPoint.x - origin.x, screenPoint.y - origin.y);
            return true;
        }
    }
}
