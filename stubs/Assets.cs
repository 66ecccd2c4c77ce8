// Stand-ins for the outside assets the scripts call, called members only: the cross-platform input
// manager (the host sets axes and presses buttons), the iTween scale tween, the minimap's target, the
// orbit camera's player, and the third-person fly controls' flags.
using System.Collections.Generic;
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly HashSet<string> down = new HashSet<string>();

        public static float GetAxis(string name) => axes.GetValueOrDefault(name);
        public static bool GetButtonDown(string name) => down.Contains(name);

        public static void SetAxis(string name, float value)
        {
            axes[name] = value;
        }

        /// <summary>The button reads down until the end of the next step.</summary>
        public static void SetButtonDown(string name)
        {
            down.Add(name);
        }

        internal static void Release(bool axesToo)
        {
            down.Clear();
            if (axesToo)
            {
                axes.Clear();
            }
        }
    }
}

/// <summary>Tweens the object's localScale linearly; a new tween on the same object takes over.</summary>
public class iTween : MonoBehaviour
{
    Vector3 from, to;
    float start, time;

    public static void ScaleTo(GameObject target, Vector3 scale, float time)
    {
        iTween tween = target.GetComponent<iTween>() ?? target.AddComponent<iTween>();
        tween.from = target.transform.localScale;
        tween.to = scale;
        tween.start = Time.time;
        tween.time = time;
    }

    void Update()
    {
        transform.localScale = Vector3.Lerp(from, to, (Time.time - start) / time);
    }
}

public class bl_MiniMap : MonoBehaviour
{
    public GameObject m_Target;
}

public class ThirdPersonOrbitCam : MonoBehaviour
{
    public Transform player;
}

public class BasicBehaviour : MonoBehaviour
{
    public bool flying;

    public void IsFlying(bool value)
    {
        flying = value;
    }
}

public class FlyBehaviour : MonoBehaviour
{
    public bool fly;

    public void changeFlyState()
    {
        fly = !fly;
    }
}
