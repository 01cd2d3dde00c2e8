// Stand-in for Unity's Sprite, Animator, Renderer, Canvas, Camera, RectTransformUtility and
// ICanvasRaycastFilter: Unity is served by no registry. Nothing renders or animates here.
namespace UnityEngine
{
    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, rect = rect, pivot = pivot };
        }
    }

    public class Animator : Behaviour
    {
        public void SetTrigger(string name)
        {
            Debug.Log("Animator.SetTrigger " + name + " on " + gameObject.name);
        }
    }

    public class Renderer : Component
    {
        public int sortingOrder { get; set; }
    }

    public class Canvas : Behaviour
    {
        public int sortingOrder { get; set; }
    }

    public class Camera : Behaviour
    {
        // The first enabled camera in the scene.
        public static Camera main
        {
            get
            {
                foreach (GameObject go in EngineHost.s_Objects)
                {
                    Camera camera = go.GetComponent<Camera>();
                    if (camera != null && camera.isActiveAndEnabled) return camera;
                }
                return null;
            }
        }
    }

    public static class RectTransformUtility
    {
        // Screen-space overlay: world x, y are screen pixels. No camera projection is modelled.
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
        {
            return new Vector2(worldPoint.x, worldPoint.y);
        }
    }

    public interface ICanvasRaycastFilter
    {
        bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera);
    }
}
