// Stand-in for the Unity engine's Camera: Camera.main and the maps between screen pixels and world space.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public bool orthographic;
        public float orthographicSize = 5f;
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;
        public int cullingMask = -1;

        public float aspect
        {
            // Aspect comes from the whole screen here; Unity uses the camera's pixel rect.
            get { return (float)Screen.width / Screen.height; }
        }

        public static Camera main
        {
            get
            {
                foreach (Camera c in (Camera[])FindObjectsOfType(typeof(Camera)))
                    if (c.enabled && c.tag == "MainCamera")
                        return c;
                return null;
            }
        }

        // Half the view's height and width at the given distance along forward.
        Vector2 HalfSize(float distance)
        {
            float h = orthographic ? orthographicSize : distance * (float)System.Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            return new Vector2(h * aspect, h);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            // Screen pixels map linearly over the full screen; the viewport rect and custom
            // projection matrices are ignored, unlike Unity.
            Vector2 half = HalfSize(position.z);
            Vector3 local = new Vector3(
                (position.x / Screen.width * 2f - 1f) * half.x,
                (position.y / Screen.height * 2f - 1f) * half.y,
                position.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            Vector2 half = HalfSize(local.z);
            return new Vector3(
                (local.x / half.x + 1f) * 0.5f * Screen.width,
                (local.y / half.y + 1f) * 0.5f * Screen.height,
                local.z);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 near = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            Vector3 direction = orthographic ? transform.forward : near - transform.position;
            return new Ray(near, direction);
        }
    }
}
