// Stand-in for the Unity engine (no renderer): Camera, an orthographic view around its transform's position (rotation ignored) on the fixed Screen.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public bool orthographic;
        // Half the view's height in world units.
        public float orthographicSize = 5f;

        public float aspect => (float)Screen.width / Screen.height;

        // The camera on the active object tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.SceneObjects())
                {
                    if (go.tag == "MainCamera" && go.GetComponent<Camera>() is Camera c && c.enabled)
                    {
                        return c;
                    }
                }
                return null;
            }
        }

        // x and y in 0..1 across the view; z is the distance in front of the camera.
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            return new Vector3(
                (position.x - c.x) / (2 * orthographicSize * aspect) + 0.5f,
                (position.y - c.y) / (2 * orthographicSize) + 0.5f,
                position.z - c.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            return new Vector3(
                c.x + (position.x - 0.5f) * 2 * orthographicSize * aspect,
                c.y + (position.y - 0.5f) * 2 * orthographicSize,
                c.z + position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position) => ViewportToWorldPoint(new Vector3(position.x / Screen.width, position.y / Screen.height, position.z));

        // From the point on the camera's plane, straight ahead (+z).
        public Ray ScreenPointToRay(Vector3 position) => new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, 0)), Vector3.forward);
    }
}
