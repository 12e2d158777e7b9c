/*
 * Starts the clock clue sound on this object in Start, using an emitter obtained from the shared
 * audio manager.
 */
using UnityEngine;
using FMODUnity;

[RequireComponent(typeof(StudioEventEmitter))]
public class Puzzle1ClockClue : MonoBehaviour
{
    private StudioEventEmitter emitter;

    void Start()
    {
        emitter = AudioManager.instance.InitializeEventEmitter(FMODEvents.instance.Clock, this.gameObject);
        emitter.Play();
    }
}
