/*
 * Starts the machine sound on this object in Start, through an emitter the shared audio manager
 * sets up for it.
 */
using UnityEngine;
using FMODUnity;

[RequireComponent(typeof(StudioEventEmitter))]
public class SoundMachine : MonoBehaviour
{
    private StudioEventEmitter emitter;

    public bool isOff;

    void Start()
    {
        emitter = AudioManager.instance.InitializeEventEmitter(FMODEvents.instance.Machine, this.gameObject);
        emitter.Play();
    }
}
