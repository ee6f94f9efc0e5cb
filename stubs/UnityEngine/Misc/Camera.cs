// Stand-in for the Unity engine (UnityEngine.Camera): an orthographic camera mapping world to screen pixels.
using UnityEngine;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        /// <summary>Half the view height in world units.</summary>
        public float orthographicSize { get; set; } = 5f;

        /// <summary>The first enabled camera tagged MainCamera on an active object, else the first enabled camera.</summary>
        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (Camera camera in Object.FindObjectsOfType<Camera>())
                {
                    if (camera.enabled && camera.CompareTag("MainCamera"))
                    {
                        return camera;
                    }
                    first = first ?? (camera.enabled ? camera : null);
                }
                return first;
            }
        }

        /// <summary>Screen pixels from the bottom-left, the camera centred on the screen; z is the depth from the camera.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 eye = transform.position;
            float pixelsPerUnit = Screen.height / (2f * orthographicSize);
            return new Vector3((position.x - eye.x) * pixelsPerUnit + Screen.width / 2f,
                               (position.y - eye.y) * pixelsPerUnit + Screen.height / 2f,
                               position.z - eye.z);
        }
    }
}
