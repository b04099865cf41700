// Stand-in for the Unity engine: camera, rendering, particles, animator, canvas and audio components.
// Nothing is drawn or played: each keeps the plain state that the scripts set and read.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        public static Camera main
        {
            // A camera whose enabled is false can still be returned here, unlike Unity, whose
            // Camera.main takes only an enabled camera.
            get { return GameObject.FindGameObjectsWithTag("MainCamera").Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null); }
        }
        float TanHalf { get { return (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2); } }
        float Aspect { get { return (float)Screen.width / Screen.height; } }

        public Ray ScreenPointToRay(Vector3 position)
        {
            float x = (position.x / Screen.width * 2 - 1) * TanHalf * Aspect;
            float y = (position.y / Screen.height * 2 - 1) * TanHalf;
            return new Ray(transform.position, transform.rotation * new Vector3(x, y, 1));
        }
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            return new Vector3((p.x / (p.z * TanHalf * Aspect) + 1) / 2 * Screen.width, (p.y / (p.z * TanHalf) + 1) / 2 * Screen.height, p.z);
        }
    }

    public class Light : Behaviour
    {
        public float range = 10;
        public float intensity = 1;
    }

    public static class RenderSettings
    {
        public static float ambientIntensity = 1;
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public Material(string name) { this.name = name; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material;
    }

    public class MeshRenderer : Renderer { }

    public class ParticleSystem : Component
    {
        public bool playOnAwake = true;
        public Color startColor = Color.white;
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public struct AnimatorStateInfo
    {
        internal string state;
        public bool IsName(string name) { return state == name; }
    }

    // A menu's state is "Open" while its IsOpen bool is true, else "Closed".
    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> m_bools = new Dictionary<string, bool>();
        public bool GetBool(string name) { return m_bools.TryGetValue(name, out bool v) && v; }
        public void SetBool(string name, bool value) { m_bools[name] = value; }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo { state = GetBool("IsOpen") ? "Open" : "Closed" };
        }
    }

    public class CanvasGroup : Component
    {
        public bool interactable = true;
        public bool blocksRaycasts = true;
    }

    public class RectTransform : Component
    {
        public Vector2 sizeDelta;
        public Vector2 offsetMin;
        public Vector2 offsetMax;
    }

    public class Canvas : Behaviour
    {
        public Camera worldCamera;
    }

    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool mute;
        public void Play() { }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixerSnapshot : Object
    {
        // The snapshot most recently transitioned to.
        public static AudioMixerSnapshot current { get; internal set; }
        public AudioMixerSnapshot(string name) { this.name = name; }
        /// <summary>
        /// The time is ignored and the switch is immediate, while Unity blends to the snapshot over
        /// timeToReach seconds.
        /// </summary>
        public void TransitionTo(float timeToReach) { current = this; }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour { }
}
