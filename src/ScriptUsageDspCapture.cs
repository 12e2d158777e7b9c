/*
 * Taps the master audio mix with a custom FMOD DSP and draws the captured samples as an
 * oscilloscope line. Start creates the DSP with a static read callback, gives it a GCHandle to
 * this component as user data, and inserts it into the master channel group. The callback copies
 * each block of samples into mDataBuffer and passes it on unchanged. Update samples that buffer
 * along the line, scales it, fades it toward the ends and places the points relative to
 * targetTransform. OnDestroy removes and releases the DSP and frees the handle.
 */
using UnityEngine;
using System;
using FMOD;
using FMODUnity;
using System.Runtime.InteropServices;
using AOT;

[RequireComponent(typeof(LineRenderer))]
public class ScriptUsageDspCapture : MonoBehaviour
{
    [Header("Oscilloscope Settings")]
    public float lineLength = 10f;
    public float waveHeight = 5f;
    public float centerOffset = 0.0f;
    public float falloffDistance = 0.5f;
    public int resolution = 50;
    [Header("Line Width Settings")]
    public float startWidth = 0.1f;
    public float endWidth = 0.1f;

    public Transform targetTransform;

    /// <summary>
    /// Kept in a field so the delegate handed to native code stays alive as long as this component.
    /// </summary>
    private FMOD.DSP_READ_CALLBACK mReadCallback;

    private FMOD.DSP mCaptureDSP;
    private float[] mDataBuffer;
    private GCHandle mObjHandle;
    private uint mBufferLength;
    private int mChannels;

    private LineRenderer lineRenderer;

    /// <summary>
    /// Static and marked MonoPInvokeCallback so native FMOD can call it under AOT; the component is
    /// recovered from the DSP's user data.
    /// </summary>
    [MonoPInvokeCallback(typeof(FMOD.DSP_READ_CALLBACK))]
    private static FMOD.RESULT CaptureDSPReadCallback(ref FMOD.DSP_STATE dsp_state, IntPtr inbuffer, IntPtr outbuffer, uint length, int inchannels, ref int outchannels)
    {
        IntPtr userData;
        DSP_STATE_FUNCTIONS functions = (FMOD.DSP_STATE_FUNCTIONS)Marshal.PtrToStructure(dsp_state.functions, typeof(FMOD.DSP_STATE_FUNCTIONS));
        functions.getuserdata(ref dsp_state, out userData);
        GCHandle objHandle = GCHandle.FromIntPtr(userData);
        ScriptUsageDspCapture obj = objHandle.Target as ScriptUsageDspCapture;

        obj.mChannels = inchannels;
        // Samples are interleaved, so a block holds length frames times inchannels samples.
        int bufferlength = (int)length * inchannels;

        Marshal.Copy(inbuffer, obj.mDataBuffer, 0, bufferlength);
        // Writing the same samples to the output keeps the mix audible through the DSP.
        Marshal.Copy(obj.mDataBuffer, 0, outbuffer, bufferlength);

        return FMOD.RESULT.OK;
    }


    void Start()
    {
        mReadCallback = new FMOD.DSP_READ_CALLBACK(CaptureDSPReadCallback);
        uint bufferlength;
        int numbuffers;
        FMOD.System coreSystem = FMODUnity.RuntimeManager.CoreSystem;
        coreSystem.getDSPBufferSize(out bufferlength, out numbuffers);
        // Holds one DSP block at up to 8 interleaved channels.
        mDataBuffer = new float[bufferlength * 8];
        mBufferLength = bufferlength;

        // Keeps a handle to this component for the callback; it is freed in OnDestroy.
        mObjHandle = GCHandle.Alloc(this);
        IntPtr objPtr = GCHandle.ToIntPtr(mObjHandle);

        DSP_DESCRIPTION desc = new DSP_DESCRIPTION();
        desc.numinputbuffers = 1;
        desc.numoutputbuffers = 1;
        desc.read = mReadCallback;
        desc.userdata = objPtr;

        FMOD.ChannelGroup masterCG;
        if (coreSystem.getMasterChannelGroup(out masterCG) == FMOD.RESULT.OK)
        {
            if (coreSystem.createDSP(ref desc, out mCaptureDSP) == FMOD.RESULT.OK)
            {
                // Index 0 places the DSP at the head of the master group's chain.
                if (masterCG.addDSP(0, mCaptureDSP) != FMOD.RESULT.OK)
                {
                    UnityEngine.Debug.LogWarningFormat("FMOD: Unable to add mCaptureDSP to the _master channel group");
                }
            }
            else
            {
                UnityEngine.Debug.LogWarningFormat("FMOD: Unable to create a DSP: mCaptureDSP");
            }
        }
        else
        {
            UnityEngine.Debug.LogWarningFormat("FMOD: Unable to create a _master channel group: masterCG");
        }
        lineRenderer = GetComponent<LineRenderer>();
        lineRenderer.positionCount = resolution;
        lineRenderer.startWidth = startWidth;
        lineRenderer.endWidth = endWidth;
        lineRenderer.useWorldSpace = false;
    }

    void OnDestroy()
    {
        FMOD.ChannelGroup masterCG;
        if (FMODUnity.RuntimeManager.CoreSystem.getMasterChannelGroup(out masterCG) == FMOD.RESULT.OK)
        {
            if (mCaptureDSP.hasHandle())
            {
                masterCG.removeDSP(mCaptureDSP);
                mCaptureDSP.release();
            }
        }
        mObjHandle.Free();
    }

    void Update()
    {
        if (targetTransform == null)
        {
            UnityEngine.Debug.LogWarning("Target transform is not assigned.");
            return;
        }

        Vector3[] positions = new Vector3[resolution];

        for (int i = 0; i < resolution; i++)
        {
            
            // t runs from 0 at the first point to 1 at the last, spreading the points evenly over
            // lineLength.
            float t = (float)i / (resolution - 1);
            float xPosition = t * lineLength;

            float yPosition = 0f;

            // Example: with a 1024-sample block and 50 points, point 25 reads entry (int)(25 / 49
            // * 1024) = 522.
            int sampleIndex = (int)(t * mBufferLength);
            if (sampleIndex < mDataBuffer.Length)
            {
                yPosition = mDataBuffer[sampleIndex] * waveHeight;

                // Aplica el suavizado en el extremo
                float edgeDistance = Mathf.Abs(xPosition - lineLength / 2f);
                float maxFalloff = (lineLength / 2f) * falloffDistance;
                // Example with lineLength 10 and falloffDistance 0.5: maxFalloff is 2.5, so the
                // centre keeps full height, x = 6.25 keeps half, and points more than 2.5 units
                // from the centre are flat.
                float falloff = Mathf.Clamp01(1f - (edgeDistance / maxFalloff));

                yPosition *= falloff;
            }
            // Posición calculada con offset horizontal y desfase vertical
            // The target is taken into this object's space, as the line uses local space.
            Vector3 targetPos = transform.InverseTransformPoint(targetTransform.position);
            positions[i] = new Vector3(targetPos.x + xPosition, targetPos.y + centerOffset + yPosition, targetPos.z);
        }
        lineRenderer.SetPositions(positions);
    }
}
