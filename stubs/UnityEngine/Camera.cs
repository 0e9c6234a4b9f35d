// Stand-in for UnityEngine.Camera: keeps its settings and maps screen points to the world; draws nothing.
using System;
using StandIn;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        public float depth { get; set; }
        public RenderTexture targetTexture { get; set; }

        public static Camera main
        {
            get
            {
                foreach (Object o in Loop.LiveSceneObjects(typeof(Camera)))
                {
                    var cam = (Camera)o;
                    if (cam.isActiveAndEnabled && cam.gameObject.tag == "MainCamera") return cam;
                }
                return null;
            }
        }

        public void Render() { }

        /// <summary>
        /// Copies fewer camera settings than Unity, which matches all of them.
        /// </summary>
        public void CopyFrom(Camera other)
        {
            fieldOfView = other.fieldOfView;
            depth = other.depth;
            targetTexture = other.targetTexture;
            transform.position = other.transform.position;
            transform.rotation = other.transform.rotation;
            gameObject.layer = other.gameObject.layer;
        }

        /// <summary>
        /// Perspective only: the screen centre at z 10 maps to 10 units ahead of the camera.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float aspect = targetTexture ? (float)targetTexture.width / targetTexture.height : (float)Screen.width / Screen.height;
            float halfHeight = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2f) * position.z;
            float nx = position.x / (targetTexture ? targetTexture.width : Screen.width) * 2f - 1f;
            float ny = position.y / (targetTexture ? targetTexture.height : Screen.height) * 2f - 1f;
            var local = new Vector3(nx * halfHeight * aspect, ny * halfHeight, position.z);
            return transform.position + transform.rotation * local;
        }
    }
}
