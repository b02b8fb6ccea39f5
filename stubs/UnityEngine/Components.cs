// Stand-in for the Unity engine's built-in components and assets as plain state: UI (Image,
// Text, Button, InputField, Canvas), media (AudioSource, AudioClip, ParticleSystem, Animator,
// renderers, Sprite, Texture2D), Camera and colliders. No renderer, physics or sound output.
using System;

namespace UnityEngine
{
    public sealed class Canvas : Behaviour
    {
        public bool overrideSorting { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public Camera worldCamera { get; set; }
    }

    public sealed class AudioSource : Behaviour
    {
        float volumeValue = 1f;

        public float volume { get { return volumeValue; } set { volumeValue = Mathf.Clamp01(value); } }
        public float pitch { get; set; } = 1f;
        public bool mute { get; set; }
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
        public void Pause() => isPlaying = false;
        public void Stop() => isPlaying = false;

        // A one-shot plays over the source's own clip and leaves its state as it is.
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
    }

    public sealed class AudioClip : Object { }

    public sealed class Sprite : Object { }

    public sealed class Texture2D : Object { }

    public sealed class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
        public void Pause() => isPlaying = false;
        public void Stop() => isPlaying = false;
    }

    // No animation runs here: parameters set by the game change nothing else.
    public sealed class Animator : Behaviour
    {
        public void SetBool(string name, bool value) { }
    }

    public struct Bounds
    {
        public Vector3 size { get; internal set; }
    }

    public class Renderer : Component
    {
        // A blank sprite measures one unit each way.
        public Bounds bounds => new Bounds { size = Vector3.Scale(new Vector3(1f, 1f, 0f), transform.lossyScale) };
        public string sortingLayerName { get; set; } = "Default";
        public int sortingOrder { get; set; }
    }

    public sealed class SpriteRenderer : Renderer { }

    public sealed class TrailRenderer : Renderer { }

    public sealed class Rigidbody : Component { }

    public sealed class Collider2D : Behaviour { }

    public struct Ray
    {
        internal Vector3 origin, direction;
    }

    public struct RaycastHit
    {
        public Vector3 point { get; internal set; }
    }

    // The ground: a plane through the object's position, facing its up direction.
    public sealed class MeshCollider : Component
    {
        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            Vector3 normal = transform.rotation * Vector3.up;
            float along = Vector3.Dot(ray.direction, normal);
            if (Math.Abs(along) < 1e-6f) return false;
            float distance = Vector3.Dot(transform.position - ray.origin, normal) / along;
            if (distance < 0f || distance > maxDistance) return false;
            hitInfo.point = ray.origin + ray.direction * distance;
            return true;
        }
    }

    public sealed class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5f;
        internal float fieldOfView = 60f;

        // The first enabled camera tagged MainCamera.
        public static Camera main
        {
            get
            {
                foreach (Component c in Engine.LiveComponents(typeof(Camera)))
                    if (c.tag == "MainCamera" && ((Camera)c).enabled) return (Camera)c;
                return null;
            }
        }

        // A perspective ray from the camera through the screen point (pixels from bottom left).
        public Ray ScreenPointToRay(Vector3 pos)
        {
            float tan = (float)Math.Tan(fieldOfView * Math.PI / 360.0);
            float aspect = Screen.width / (float)Screen.height;
            var local = new Vector3((2f * pos.x / Screen.width - 1f) * tan * aspect, (2f * pos.y / Screen.height - 1f) * tan, 1f);
            return new Ray { origin = transform.position, direction = (transform.rotation * local).normalized };
        }
    }

    public enum TouchScreenKeyboardType
    {
        Default,
        NumberPad
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    public class UnityException : Exception
    {
        public UnityException(string message) : base(message) { }
    }
}

namespace UnityEngine.UI
{
    // The colour that Image and Text share.
    public class Graphic : Behaviour
    {
        public Color color { get; set; } = Color.white;
    }

    public sealed class Image : Graphic
    {
        public Sprite sprite { get; set; }
        public float fillAmount { get; set; } = 1f;
    }

    public sealed class Text : Graphic
    {
        public string text { get; set; } = "";
    }

    public sealed class Button : Behaviour
    {
        public bool interactable { get; set; } = true;
    }

    public sealed class InputField : Behaviour
    {
        public enum CharacterValidation
        {
            None,
            Integer
        }

        public string text { get; set; } = "";
        public TouchScreenKeyboardType keyboardType { get; set; }
        public CharacterValidation characterValidation { get; set; }
    }
}
