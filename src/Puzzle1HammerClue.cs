/*
 * Starts the hammer clue sound on this object in Start, using an emitter obtained from the shared
 * audio manager.
 */
using UnityEngine;
using FMODUnity;

[RequireComponent(typeof(StudioEventEmitter))]
public class Puzzle1HammerClue : MonoBehaviour
{
    private StudioEventEmitter emitter;

    void Start()
    {
        emitter = AudioManager.instance.InitializeEventEmitter(FMODEvents.instance.Hammer, this.gameObject);
        emitter.Play();
    }
}
