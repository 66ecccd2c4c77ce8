// Stand-in for the game engine's plain components, assets and UI widgets: each only keeps what it is
// told, so that a scene and a test can read it back. Only what src/ calls.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        readonly Dictionary<int, float> weights = new Dictionary<int, float>();

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
        }

        /// <summary>A trigger reads back through GetBool, as a trigger parameter does.</summary>
        public void SetTrigger(string name)
        {
            bools[name] = true;
        }

        public bool GetBool(string name) => bools.GetValueOrDefault(name);

        public void SetLayerWeight(int layerIndex, float weight)
        {
            weights[layerIndex] = weight;
        }

        public float GetLayerWeight(int layerIndex) => weights.GetValueOrDefault(layerIndex, 1);
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        /// <summary>The clips played, in order.</summary>
        public readonly List<AudioClip> played = new List<AudioClip>();

        public void PlayOneShot(AudioClip clip)
        {
            played.Add(clip);
        }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1;
        public bool interactable = true, blocksRaycasts = true;
    }

    public class Material : Object
    {
    }

    public class Sprite : Object
    {
    }

    public class Renderer : Component
    {
        public Material material;
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }

    public class LineRenderer : Renderer
    {
        readonly Dictionary<int, Vector3> positions = new Dictionary<int, Vector3>();

        public void SetPosition(int index, Vector3 position)
        {
            positions[index] = position;
        }
    }

    public class ParticleSystem : Component
    {
        public bool isStopped;

        public void Stop()
        {
            isStopped = true;
        }
    }

    public class HingeJoint : Component
    {
    }

    public class Camera : Behaviour
    {
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
    }

    public class Slider : Behaviour
    {
        public float value;
    }
}

namespace UnityEngine.SocialPlatforms
{
    // The hero controllers name this namespace in a using and call nothing in it.
    internal static class Unused
    {
    }
}
