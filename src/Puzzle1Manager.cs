/*
 * Starts four ambient clue sounds (clock, water drops, hammer and electricity) as FMOD instances
 * in Start. It fades each one's volume parameter as tagged colliders enter or leave this object's
 * trigger. Entering a tagged emitter fades that sound's parameter to 1, and leaving fades it to 0,
 * each over half a second through the ChangeVolume coroutine. All four instances are stopped at
 * once and released in OnDestroy.
 */
using System.Collections;
using FMOD.Studio;
using UnityEngine;

public class Puzzle1Manager : MonoBehaviour
{
    private EventInstance Clock;
    private EventInstance WaterDrops;
    private EventInstance Hammer;
    private EventInstance Electricity;

    void Start()
    {
        Clock = FMODUnity.RuntimeManager.CreateInstance(FMODEvents.instance.Clock);
        WaterDrops = FMODUnity.RuntimeManager.CreateInstance(FMODEvents.instance.WaterDrops);
        Hammer = FMODUnity.RuntimeManager.CreateInstance(FMODEvents.instance.Hammer);
        Electricity = FMODUnity.RuntimeManager.CreateInstance(FMODEvents.instance.Electricity);

        Clock.start();
        WaterDrops.start();
        Hammer.start();
        Electricity.start();
    }

    private void OnTriggerEnter(Collider other)
    {
        // The handler proceeds only when this object itself carries the Player tag; the other
        // collider's tag then picks which sound to raise.
        if (CompareTag("Player"))
        {
            if (other.gameObject.CompareTag("ElectricityEmitter"))
            {
                StartCoroutine(ChangeVolume(Electricity, "VolumeElectricity", 1f, 0.5f));
            } else if (other.gameObject.CompareTag("ClockEmitter"))
            {
                StartCoroutine(ChangeVolume(Clock, "VolumeClock", 1f, 0.5f));
            }
            else if (other.gameObject.CompareTag("WaterDropsEmitter"))
            {
                StartCoroutine(ChangeVolume(WaterDrops, "VolumeWaterDrops", 1f, 0.5f));
            }
            else if (other.gameObject.CompareTag("HammerEmitter"))
            {
                StartCoroutine(ChangeVolume(Hammer, "VolumeHammer", 1f, 0.5f));
            }
        }
    }

    private void OnTriggerExit(Collider other)
    {
        // Uses the same tag-to-sound mapping as OnTriggerEnter, but fades to 0.
        if (CompareTag("Player"))
        {
            if (other.gameObject.CompareTag("ElectricityEmitter"))
            {
                StartCoroutine(ChangeVolume(Electricity, "VolumeElectricity", 0f, 0.5f));
            } else if (other.gameObject.CompareTag("ClockEmitter"))
            {
                StartCoroutine(ChangeVolume(Clock, "VolumeClock", 0f, 0.5f));
            }
            else if (other.gameObject.CompareTag("WaterDropsEmitter"))
            {
                StartCoroutine(ChangeVolume(WaterDrops, "VolumeWaterDrops", 0f, 0.5f));
            } else if (other.gameObject.CompareTag("HammerEmitter"))
            {
                StartCoroutine(ChangeVolume(Hammer, "VolumeHammer", 0f, 0.5f));
            }
        }
    }

    private IEnumerator ChangeVolume(EventInstance instance, string parameterName, float targetVolume, float duration)
    {
        // The fade starts from the parameter's current value, so a fade begun midway continues
        // from wherever the last one stopped.
        instance.getParameterByName(parameterName, out float currentVolume);
        float elapsed = 0f;

        while (elapsed < duration)
        {
            elapsed += Time.deltaTime;
            // Example: fading from 0 toward 1 over 0.5 seconds, the parameter is 0.5 once 0.25
            // seconds have elapsed.
            float newVolume = Mathf.Lerp(currentVolume, targetVolume, elapsed / duration);
            instance.setParameterByName(parameterName, newVolume);
            yield return null;
        }

        // Also covers a zero duration, where the loop never runs and the value jumps straight to
        // the target.
        instance.setParameterByName(parameterName, targetVolume);
    }

    private void OnDestroy()
    {
        // IMMEDIATE cuts each sound off before its handle is released.
        Clock.stop(FMOD.Studio.STOP_MODE.IMMEDIATE);
        Clock.release();

        WaterDrops.stop(FMOD.Studio.STOP_MODE.IMMEDIATE);
        WaterDrops.release();

        Hammer.stop(FMOD.Studio.STOP_MODE.IMMEDIATE);
        Hammer.release();

        Electricity.stop(FMOD.Studio.STOP_MODE.IMMEDIATE);
        Electricity.release();
    }
}
