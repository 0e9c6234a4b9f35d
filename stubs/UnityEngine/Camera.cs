// Stand-in for UnityEngine.Camera (Unity engine): a perspective camera that keeps its settings and maps screen points
// to the world through its transform; it draws nothing. Camera.main is the first enabled camera tagged "MainCamera".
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

        // Renders into targetTexture in Unity; nothing is drawn here.
        public void Render() { }

        // Takes the other camera's settings and place, as Unity's CopyFrom does.
        public void CopyFrom(Camera other)
        {
            fieldOfView = other.fieldOfView;
            depth = other.depth;
            targetTexture = other.targetTexture;
            transform.position = other.transform.position;
            transform.rotation = other.transform.rotation;
            gameObject.layer = other.gameObject.layer;
        }

        // position: x and y in pixels on the 1280x720 screen, z the distance in front of the camera.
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
