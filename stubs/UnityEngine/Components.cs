// A stand-in for the Unity engine, not Unity itself: the components that src/ calls. Nothing here
// draws or plays sound; each keeps the values that src/ reads and writes.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Component
    {
        // The screen that ScreenToWorldPoint maps from, in pixels.
        const float ScreenWidth = 1920;
        const float ScreenHeight = 1080;

        public float orthographicSize = 5;

        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();

        /// <summary>Orthographic, for a camera that looks along +z unturned.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float unit = orthographicSize * 2 / ScreenHeight;
            return transform.position + new Vector3((position.x - ScreenWidth / 2) * unit, (position.y - ScreenHeight / 2) * unit, position.z);
        }
    }

    public enum ForceMode
    {
        Force,
        Impulse
    }

    /// <summary>Mass 1, no world gravity; the frame loop moves it by velocity.</summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity;

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            velocity = velocity + (mode == ForceMode.Impulse ? force : force * Time.deltaTime);
        }
    }

    /// <summary>A sphere of radius around its object's position.</summary>
    public class Collider : Component
    {
        public bool isTrigger;
        public float radius = 0.5f;
    }

    public class Collision
    {
        public GameObject gameObject { get; internal set; }
    }

    public class Material : Object
    {
        public Color color = new Color(1, 1, 1, 1);

        public Material()
        {
        }

        public Material(Material source)
        {
            color = source.color;
        }
    }

    public class Renderer : Component
    {
        public Material sharedMaterial;
        bool ownMaterial;

        /// <summary>Reading it gives this renderer its own copy of a shared material.</summary>
        public Material material
        {
            get
            {
                if (!ownMaterial)
                {
                    sharedMaterial = new Material(sharedMaterial);
                    ownMaterial = true;
                }
                return sharedMaterial;
            }
            set
            {
                sharedMaterial = value;
                ownMaterial = true;
            }
        }
    }

    public class CanvasGroup : Component
    {
        float value = 1;

        public float alpha
        {
            get => value;
            set => this.value = Mathf.Clamp01(value);
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public RectTransform rectTransform => (RectTransform)transform;
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> exposed = new Dictionary<string, float>();

        /// <summary>Host side.</summary>
        public void Expose(string name, float value)
        {
            exposed[name] = value;
        }

        public bool GetFloat(string name, out float value)
        {
            return exposed.TryGetValue(name, out value);
        }

        public bool SetFloat(string name, float value)
        {
            if (!exposed.ContainsKey(name))
            {
                return false;
            }
            exposed[name] = value;
            return true;
        }
    }
}
