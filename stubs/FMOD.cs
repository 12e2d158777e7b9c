// Stand-in for FMOD Studio / FMOD for Unity, not that code: no banks and no sound device.
// Event instances keep their state and log through UnityEngine.Debug.Log; the core mixer only
// runs the master group's DSP read callbacks when a host calls FMODUnity.RuntimeManager.Mix.

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;

namespace FMOD
{
    public enum RESULT
    {
        OK,
        ERR_INVALID_HANDLE,
        ERR_DSP_NOTFOUND
    }

    public struct VECTOR
    {
        public float x, y, z;
    }

    public struct ATTRIBUTES_3D
    {
        public VECTOR position;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct DSP_STATE
    {
        public IntPtr instance;
        public IntPtr functions;
    }

    public delegate RESULT DSP_GETUSERDATA_FUNC(ref DSP_STATE dsp_state, out IntPtr userdata);

    public delegate RESULT DSP_READ_CALLBACK(ref DSP_STATE dsp_state, IntPtr inbuffer, IntPtr outbuffer, uint length, int inchannels, ref int outchannels);

    [StructLayout(LayoutKind.Sequential)]
    public struct DSP_STATE_FUNCTIONS
    {
        public DSP_GETUSERDATA_FUNC getuserdata;
    }

    public struct DSP_DESCRIPTION
    {
        public int numinputbuffers;
        public int numoutputbuffers;
        public DSP_READ_CALLBACK read;
        public IntPtr userdata;
    }

    public struct DSP
    {
        internal readonly Mixer.DspState state;

        internal DSP(Mixer.DspState state)
        {
            this.state = state;
        }

        public bool hasHandle()
        {
            return state != null && !state.Released;
        }

        // Invalidates every copy of the handle and takes it out of the master chain.
        public RESULT release()
        {
            if (!hasHandle())
            {
                return RESULT.ERR_INVALID_HANDLE;
            }
            state.Released = true;
            Mixer.Master.Remove(state);
            Mixer.Live.Remove(state.Instance);
            return RESULT.OK;
        }
    }

    public struct ChannelGroup
    {
        internal readonly List<Mixer.DspState> chain;

        internal ChannelGroup(List<Mixer.DspState> chain)
        {
            this.chain = chain;
        }

        // Inserts at index, clamped to the chain; a DSP already in the chain is moved.
        public RESULT addDSP(int index, DSP dsp)
        {
            if (chain == null || !dsp.hasHandle())
            {
                return RESULT.ERR_INVALID_HANDLE;
            }
            chain.Remove(dsp.state);
            chain.Insert(Math.Max(0, Math.Min(index, chain.Count)), dsp.state);
            return RESULT.OK;
        }

        public RESULT removeDSP(DSP dsp)
        {
            if (chain == null || !dsp.hasHandle())
            {
                return RESULT.ERR_INVALID_HANDLE;
            }
            return chain.Remove(dsp.state) ? RESULT.OK : RESULT.ERR_DSP_NOTFOUND;
        }
    }

    public struct System
    {
        public RESULT getDSPBufferSize(out uint bufferlength, out int numbuffers)
        {
            bufferlength = Mixer.BufferLength;
            numbuffers = Mixer.BufferCount;
            return RESULT.OK;
        }

        public RESULT getMasterChannelGroup(out ChannelGroup channelgroup)
        {
            channelgroup = new ChannelGroup(Mixer.Master);
            return RESULT.OK;
        }

        public RESULT createDSP(ref DSP_DESCRIPTION description, out DSP dsp)
        {
            dsp = new DSP(Mixer.Create(description));
            return RESULT.OK;
        }
    }

    // The one core system: live DSPs, the master chain, and the host's Mix.
    internal static class Mixer
    {
        internal sealed class DspState
        {
            public DSP_DESCRIPTION Description;
            public IntPtr Instance;
            public bool Released;
        }

        public const uint BufferLength = 1024;
        public const int BufferCount = 4;
        public static readonly List<DspState> Master = new List<DspState>();

        public static readonly Dictionary<IntPtr, DspState> Live = new Dictionary<IntPtr, DspState>();
        private static long lastInstance;
        // Kept alive for as long as the marshalled function table below points at it.
        private static readonly DSP_GETUSERDATA_FUNC getUserData = GetUserData;
        private static readonly IntPtr functions = MarshalFunctions();

        public static DspState Create(DSP_DESCRIPTION description)
        {
            DspState dsp = new DspState();
            dsp.Description = description;
            dsp.Instance = new IntPtr(++lastInstance);
            Live[dsp.Instance] = dsp;
            return dsp;
        }

        private static RESULT GetUserData(ref DSP_STATE dsp_state, out IntPtr userdata)
        {
            DspState dsp;
            if (!Live.TryGetValue(dsp_state.instance, out dsp))
            {
                userdata = IntPtr.Zero;
                return RESULT.ERR_INVALID_HANDLE;
            }
            userdata = dsp.Description.userdata;
            return RESULT.OK;
        }

        private static IntPtr MarshalFunctions()
        {
            DSP_STATE_FUNCTIONS table = new DSP_STATE_FUNCTIONS();
            table.getuserdata = getUserData;
            IntPtr pointer = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(DSP_STATE_FUNCTIONS)));
            Marshal.StructureToPtr(table, pointer, false);
            return pointer;
        }

        // Runs one block through the master chain in order, each DSP's output feeding the next;
        // a DSP without a read callback, or whose callback fails, passes its input on.
        public static void Mix(float[] interleaved, int channels)
        {
            if (channels <= 0)
            {
                throw new ArgumentOutOfRangeException(nameof(channels));
            }
            int frames = interleaved.Length / channels;
            int count = frames * channels;
            float[] silence = new float[count];
            IntPtr input = Marshal.AllocHGlobal(count * sizeof(float));
            IntPtr output = Marshal.AllocHGlobal(count * sizeof(float));
            try
            {
                Marshal.Copy(interleaved, 0, input, count);
                foreach (DspState dsp in new List<DspState>(Master))
                {
                    if (dsp.Released || dsp.Description.read == null)
                    {
                        continue;
                    }
                    Marshal.Copy(silence, 0, output, count);
                    DSP_STATE state = new DSP_STATE();
                    state.instance = dsp.Instance;
                    state.functions = functions;
                    int outchannels = channels;
                    if (dsp.Description.read(ref state, input, output, (uint)frames, channels, ref outchannels) == RESULT.OK)
                    {
                        IntPtr swap = input;
                        input = output;
                        output = swap;
                    }
                }
                Marshal.Copy(input, interleaved, 0, count);
            }
            finally
            {
                Marshal.FreeHGlobal(input);
                Marshal.FreeHGlobal(output);
            }
        }

        public static string Format(VECTOR v)
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", v.x, v.y, v.z);
        }

        public static void Log(string message)
        {
            UnityEngine.Debug.Log("FMOD: " + message);
        }
    }
}

namespace FMOD.Studio
{
    public enum STOP_MODE
    {
        ALLOWFADEOUT,
        IMMEDIATE
    }

    public struct PARAMETER_ID
    {
        public uint data1;
        public uint data2;
    }

    public struct EventInstance
    {
        private sealed class State
        {
            public string Path;
            public bool Playing;
            public bool Released;
            public VECTOR Position;
            // Enumerated in the order set, as nothing is ever removed.
            public readonly Dictionary<string, float> ByName = new Dictionary<string, float>();
            public readonly Dictionary<PARAMETER_ID, float> ById = new Dictionary<PARAMETER_ID, float>();
        }

        private readonly State state;

        internal EventInstance(string path)
        {
            state = new State();
            state.Path = path;
        }

        private bool Valid
        {
            get { return state != null && !state.Released; }
        }

        public RESULT start()
        {
            return Apply(s => { s.Playing = true; Mixer.Log("start " + s.Path); });
        }

        public RESULT stop(STOP_MODE mode)
        {
            return Apply(s => { s.Playing = false; Mixer.Log("stop " + s.Path); });
        }

        // As in FMOD, the handle is invalid from here on; a playing instance is not stopped.
        public RESULT release()
        {
            return Apply(s => { s.Released = true; Mixer.Log("release " + s.Path); });
        }

        public RESULT set3DAttributes(ATTRIBUTES_3D attributes)
        {
            return Apply(s => s.Position = attributes.position);
        }

        public RESULT setParameterByName(string name, float value)
        {
            return Apply(s => s.ByName[name] = value);
        }

        public RESULT setParameterByID(PARAMETER_ID id, float value)
        {
            return Apply(s => s.ById[id] = value);
        }

        public RESULT getParameterByName(string name, out float value)
        {
            value = 0f;
            if (!Valid)
            {
                return RESULT.ERR_INVALID_HANDLE;
            }
            state.ByName.TryGetValue(name, out value);
            return RESULT.OK;
        }

        private RESULT Apply(Action<State> change)
        {
            if (!Valid)
            {
                return RESULT.ERR_INVALID_HANDLE;
            }
            change(state);
            return RESULT.OK;
        }

        // e.g. "event:/Clock playing at (0.00, 1.00, 2.00) VolumeClock=0.5 625043280:177166557=2"
        public override string ToString()
        {
            if (state == null)
            {
                return "(none)";
            }
            string text = state.Path + (state.Playing ? " playing" : " stopped") + (state.Released ? " (released)" : "")
                + " at " + Mixer.Format(state.Position);
            foreach (KeyValuePair<string, float> pair in state.ByName)
            {
                text += " " + pair.Key + "=" + pair.Value.ToString(CultureInfo.InvariantCulture);
            }
            foreach (KeyValuePair<PARAMETER_ID, float> pair in state.ById)
            {
                text += " " + pair.Key.data1 + ":" + pair.Key.data2 + "=" + pair.Value.ToString(CultureInfo.InvariantCulture);
            }
            return text;
        }
    }
}

namespace FMODUnity
{
    using FMOD;
    using FMOD.Studio;

    public struct EventReference
    {
        public string Path;

        public override string ToString()
        {
            return Path ?? "";
        }
    }

    public static class RuntimeUtils
    {
        public static ATTRIBUTES_3D To3DAttributes(UnityEngine.Vector3 position)
        {
            ATTRIBUTES_3D attributes = new ATTRIBUTES_3D();
            attributes.position.x = position.x;
            attributes.position.y = position.y;
            attributes.position.z = position.z;
            return attributes;
        }
    }

    public static class RuntimeManager
    {
        public static FMOD.System CoreSystem
        {
            get { return new FMOD.System(); }
        }

        public static EventInstance CreateInstance(EventReference eventReference)
        {
            return new EventInstance(eventReference.Path);
        }

        public static void PlayOneShot(EventReference eventReference, UnityEngine.Vector3 position = new UnityEngine.Vector3())
        {
            Mixer.Log("PlayOneShot " + eventReference + " at " + Mixer.Format(RuntimeUtils.To3DAttributes(position).position));
        }

        // Host part: pushes one block of interleaved samples (Length / channels frames) through the
        // master DSP chain on the calling thread; on return the array holds the chain's output.
        public static void Mix(float[] interleaved, int channels)
        {
            Mixer.Mix(interleaved, channels);
        }
    }

    public class StudioEventEmitter : UnityEngine.MonoBehaviour
    {
        public EventReference EventReference;

        private EventInstance instance;

        // The instance started by the last Play, default before any.
        public EventInstance EventInstance
        {
            get { return instance; }
        }

        public void Play()
        {
            instance.stop(STOP_MODE.IMMEDIATE);
            instance.release();
            instance = RuntimeManager.CreateInstance(EventReference);
            instance.set3DAttributes(RuntimeUtils.To3DAttributes(transform.position));
            instance.start();
        }
    }
}
