// Stand-in for Unity's display side (Camera, Light, Material, LineRenderer, CanvasGroup, Animator, Gizmos,
// UnityEngine.UI, TextMeshPro, Timeline's PlayableDirector, URP's Volume and DepthOfField) and for
// Cinemachine, not their code: nothing is drawn; each keeps the state the game sets, readable by a host.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public int cullingMask = -1;

        // The first enabled camera tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (GameObject o in Host.Objects)
                {
                    Camera camera = o.GetComponent<Camera>();
                    if (camera != null && camera.isActiveAndEnabled && o.CompareTag("MainCamera"))
                    {
                        return camera;
                    }
                }
                return null;
            }
        }
    }

    public class Light : Behaviour
    {
        public float intensity = 1f;
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
    }

    public class Material : Object
    {
        readonly Dictionary<string, float[]> floatArrays = new Dictionary<string, float[]>();
        readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        public Material(string name)
        {
            this.name = name;
        }

        public void SetFloatArray(string propertyName, float[] values) => floatArrays[propertyName] = (float[])values.Clone();
        public void SetInt(string propertyName, int value) => ints[propertyName] = value;
        public float[] GetFloatArray(string propertyName) => floatArrays.TryGetValue(propertyName, out float[] values) ? values : null;

        public override string ToString()
        {
            IEnumerable<string> parts = ints.Select(p => $"{p.Key}={p.Value}")
                .Concat(floatArrays.Select(p => $"{p.Key}=[{string.Join(", ", p.Value.Select(v => v.ToString("F2")))}]"));
            return $"{name} (Material) {string.Join(" ", parts)}";
        }
    }

    public class LineRenderer : Component
    {
        Vector3[] positions = new Vector3[0];

        public float startWidth = 1f;
        public float endWidth = 1f;
        public bool useWorldSpace = true;

        public int positionCount
        {
            get { return positions.Length; }
            set { Array.Resize(ref positions, value); }
        }

        public void SetPositions(Vector3[] newPositions)
        {
            for (int i = 0; i < positions.Length && i < newPositions.Length; i++)
            {
                positions[i] = newPositions[i];
            }
        }

        public Vector3 GetPosition(int index) => positions[index];

        public override string ToString()
        {
            return $"{name} (LineRenderer) heights=[{string.Join(", ", positions.Select(p => p.y.ToString("F2")))}]";
        }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> values = new Dictionary<string, bool>();

        public bool GetBool(string name) => values.TryGetValue(name, out bool value) && value;

        // Logged when the value changes, since the game sets some bools every frame.
        public void SetBool(string name, bool value)
        {
            if (values.TryGetValue(name, out bool old) && old == value)
            {
                return;
            }
            values[name] = value;
            Debug.Log($"Animator {this.name}: SetBool {name} {value}");
        }

        public void SetTrigger(string name)
        {
            values[name] = true;
            Debug.Log($"Animator {this.name}: SetTrigger {name}");
        }

        public override string ToString()
        {
            return $"{name} (Animator) {string.Join(" ", values.Select(p => $"{p.Key}={p.Value}"))}";
        }
    }

    public static class Gizmos
    {
        // The editor's scene view: nothing is drawn here.
        public static Color color { get; set; }

        public static void DrawWireSphere(Vector3 center, float radius)
        {
        }

        public static void DrawLine(Vector3 from, Vector3 to)
        {
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        float fill = 1f;

        public Color color = Color.white;

        public float fillAmount
        {
            get { return fill; }
            set { fill = Mathf.Clamp01(value); }
        }
    }

    public class Slider : Behaviour
    {
        float current;

        public float minValue = 0f;
        public float maxValue = 1f;

        public float value
        {
            get { return current; }
            set { current = Mathf.Clamp(value, minValue, maxValue); }
        }
    }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.Behaviour
    {
        public string text = "";
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }
}

namespace UnityEngine.Playables
{
    public class PlayableDirector : Behaviour
    {
        bool playing;

        public double duration;
        public double time { get; private set; }
        public bool isPlaying => playing;

        public event Action<PlayableDirector> stopped;

        // Runs from 0 for its duration, then stops.
        public void Play()
        {
            playing = true;
            time = 0;
            Debug.Log($"PlayableDirector {name}: Play");
        }

        public void Stop()
        {
            if (!playing)
            {
                return;
            }
            playing = false;
            Debug.Log($"PlayableDirector {name}: stopped");
            stopped?.Invoke(this);
        }

        internal void Advance()
        {
            if (!playing || !isActiveAndEnabled)
            {
                return;
            }
            time += Time.deltaTime;
            if (time >= duration - 1e-6)
            {
                Stop();
            }
        }
    }
}

namespace UnityEngine.Rendering
{
    public class VolumeComponent
    {
    }

    public class VolumeParameter<T>
    {
        public T value;

        public VolumeParameter(T value)
        {
            this.value = value;
        }

        public override string ToString()
        {
            return value.ToString();
        }
    }

    public class VolumeProfile
    {
        public readonly List<VolumeComponent> components = new List<VolumeComponent>();

        public T Add<T>() where T : VolumeComponent, new()
        {
            T component = new T();
            components.Add(component);
            return component;
        }

        public bool TryGet<T>(out T component) where T : VolumeComponent
        {
            component = components.OfType<T>().FirstOrDefault();
            return component != null;
        }
    }

    public class Volume : Behaviour
    {
        public VolumeProfile profile = new VolumeProfile();

        public override string ToString()
        {
            return $"{name} (Volume) {string.Join(" ", profile.components)}";
        }
    }
}

namespace UnityEngine.Rendering.Universal
{
    public class DepthOfField : VolumeComponent
    {
        public VolumeParameter<float> focusDistance = new VolumeParameter<float>(10f);
        public VolumeParameter<float> aperture = new VolumeParameter<float>(5.6f);
        public VolumeParameter<float> focalLength = new VolumeParameter<float>(50f);

        public override string ToString()
        {
            return $"DepthOfField focusDistance={focusDistance.value:F2} aperture={aperture.value:F2} focalLength={focalLength.value:F2}";
        }
    }
}

namespace Cinemachine
{
    using UnityEngine;

    public class CinemachineVirtualCameraBase : MonoBehaviour
    {
        public int Priority = 10;

        public GameObject VirtualCameraGameObject => gameObject;
    }

    public class CinemachineVirtualCamera : CinemachineVirtualCameraBase
    {
    }

    public struct CinemachineBlendDefinition
    {
        public enum Style
        {
            Cut,
            EaseInOut,
            EaseIn,
            EaseOut,
            HardIn,
            HardOut,
            Linear,
            Custom
        }

        public Style m_Style;
        public float m_Time;

        public override string ToString()
        {
            return $"{m_Style} {m_Time}s";
        }
    }

    public class CinemachineBrain : MonoBehaviour
    {
        public CinemachineBlendDefinition m_DefaultBlend = new CinemachineBlendDefinition { m_Style = CinemachineBlendDefinition.Style.EaseInOut, m_Time = 2f };

        // The active, enabled virtual camera with the highest Priority.
        public CinemachineVirtualCameraBase ActiveVirtualCamera
        {
            get
            {
                CinemachineVirtualCameraBase best = null;
                foreach (GameObject o in Host.Objects)
                {
                    foreach (CinemachineVirtualCameraBase camera in o.GetComponents<CinemachineVirtualCameraBase>())
                    {
                        if (camera.isActiveAndEnabled && (best == null || camera.Priority > best.Priority))
                        {
                            best = camera;
                        }
                    }
                }
                return best;
            }
        }
    }

    public class CinemachineCore
    {
        public static CinemachineCore Instance { get; } = new CinemachineCore();

        // Live: the camera that an active, enabled brain has active.
        public bool IsLive(CinemachineVirtualCameraBase camera)
        {
            foreach (GameObject o in Host.Objects)
            {
                CinemachineBrain brain = o.GetComponent<CinemachineBrain>();
                if (brain != null && brain.isActiveAndEnabled && brain.ActiveVirtualCamera == camera)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
