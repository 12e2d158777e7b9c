using UnityEngine;
using FMODUnity;

/// <summary>
/// Starts the water drops sound at this object's position on scene start.
/// </summary>
[RequireComponent(typeof(StudioEventEmitter))]
public class Puzzle1WaterClue : MonoBehaviour
{
    private StudioEventEmitter emitter;

    void Start()
    {
        emitter = AudioManager.instance.InitializeEventEmitter(FMODEvents.instance.WaterDrops, this.gameObject);
        emitter.Play();
    }
}
