/*
 * Inserts a custom FMOD DSP at index 0 of the master channel group. Its static read callback
 * copies each block of interleaved samples into a shared float buffer and then passes them on to
 * the output unchanged. Each frame, Update samples that buffer at evenly spaced indices and
 * uploads the values and their count to the material. A GCHandle passed as the DSP's userdata lets
 * the static callback reach this instance. OnDestroy removes and releases the DSP, then frees the
 * handle. Start must run first, since it allocates the buffer that both the callback and Update
 * read.
 */
using System;
using UnityEngine;
using FMOD;
using System.Runtime.InteropServices;
using AOT;

public class AudioToShader : MonoBehaviour
{
    /// <summary>
    /// Kept in a field so the delegate handed to native FMOD code is not garbage collected while
    /// the DSP can still call it.
    /// </summary>
    private DSP_READ_CALLBACK mReadCallback;
    private DSP mCaptureDSP;
    private float[] mDataBuffer;
    private GCHandle mObjHandle;
    private uint mBufferLength;
    private int mChannels;
    public Material material; // Shader material to be updated

    public int resolution = 128;

    void Start()
    {
        // Set up callback
        mReadCallback = new DSP_READ_CALLBACK(CaptureDSPReadCallback);

        // Get the system DSP buffer size
        uint bufferLength;
        int bufferCount;
        FMODUnity.RuntimeManager.CoreSystem.getDSPBufferSize(out bufferLength, out bufferCount);
        // Example: a 1024-sample DSP buffer gives 8192 floats, room for one block of length ×
        // channels floats while the block length stays at the DSP buffer size and there are 8
        // channels or fewer.
        mDataBuffer = new float[bufferLength * 8];  // 8 channels max
        mBufferLength = bufferLength;

        // Setup DSP
        mObjHandle = GCHandle.Alloc(this);
        DSP_DESCRIPTION desc = new DSP_DESCRIPTION();
        desc.numinputbuffers = 1;
        desc.numoutputbuffers = 1;
        desc.read = mReadCallback;
        desc.userdata = GCHandle.ToIntPtr(mObjHandle);

        ChannelGroup masterChannelGroup;
        if (FMODUnity.RuntimeManager.CoreSystem.getMasterChannelGroup(out masterChannelGroup) == RESULT.OK)
        {
            if (FMODUnity.RuntimeManager.CoreSystem.createDSP(ref desc, out mCaptureDSP) == RESULT.OK)
            {
                // Only runs when both FMOD calls return OK; otherwise no DSP is inserted and
                // Update keeps reading a zeroed buffer.
                masterChannelGroup.addDSP(0, mCaptureDSP);
            }
        }
    }

    void Update()
    {
        // Update the material's audio data
        float[] interpolatedData = new float[resolution];
        for (int i = 0; i < resolution; i++)
        {
            // Spreads the samples evenly over the first mBufferLength floats: with resolution 128
            // and mBufferLength 1024, i = 0 reads 0, i = 64 reads 516 and i = 127 reads 1024;
            // these are interleaved floats, so with stereo they alternate between channels.
            int index = (int)((float)i / (resolution - 1) * mBufferLength); // Map resolution to buffer size
            // Entries whose index falls outside the buffer stay 0 in the freshly allocated array.
            if (index < mDataBuffer.Length)
            {
                interpolatedData[i] = mDataBuffer[index];
            }
        }

        material.SetFloatArray("_AudioData", interpolatedData);
        material.SetInt("_Resolution", resolution);
    }

    /// <summary>
    /// Marks the static method as callable from native code when scripts are compiled ahead of
    /// time.
    /// </summary>
    [MonoPInvokeCallback(typeof(DSP_READ_CALLBACK))]
    static RESULT CaptureDSPReadCallback(ref DSP_STATE dsp_state, IntPtr inbuffer, IntPtr outbuffer, uint length, int inchannels, ref int outchannels)
    {
        IntPtr userData;
        ((DSP_STATE_FUNCTIONS)Marshal.PtrToStructure(dsp_state.functions, typeof(DSP_STATE_FUNCTIONS))).getuserdata(ref dsp_state, out userData);
        GCHandle objHandle = GCHandle.FromIntPtr(userData);
        AudioToShader obj = objHandle.Target as AudioToShader;

        obj.mChannels = inchannels;

        int totalBufferLength = (int)length * inchannels;
        Marshal.Copy(inbuffer, obj.mDataBuffer, 0, totalBufferLength);
        // Writing the captured samples back to the output lets the audio through unaltered, so the
        // DSP only observes the mix.
        Marshal.Copy(obj.mDataBuffer, 0, outbuffer, totalBufferLength);

        return RESULT.OK;
    }

    void OnDestroy()
    {
        ChannelGroup masterChannelGroup;
        if (FMODUnity.RuntimeManager.CoreSystem.getMasterChannelGroup(out masterChannelGroup) == RESULT.OK)
        {
            // The DSP is detached from the group before it is released.
            masterChannelGroup.removeDSP(mCaptureDSP);
            mCaptureDSP.release();
        }

        // If Start never ran the handle was never allocated, so it is only freed when IsAllocated
        // is true.
        if (mObjHandle.IsAllocated)
        {
            mObjHandle.Free();
        }
    }
}
