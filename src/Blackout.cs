/*
 * Briefly dims every child Light and swaps two groups of objects. Start records each child light's
 * intensity, and must run before a blackout is triggered. DecreaseLightsForOneSecond starts a
 * coroutine that activates lightsOff and cuts intensities to 5%. It restores the recorded values
 * after 1.5 seconds, then deactivates lightsOn 0.1 seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Blackout : MonoBehaviour
{
    private Dictionary<Light, float> originalIntensities = new Dictionary<Light, float>();
    private List<Light> lights;

    public GameObject[] lightsOn;
    public GameObject[] lightsOff;


    void Start()
    {
        // Only lights that are children at Start are captured; both the dimming and the restore
        // loops walk this same list.
        lights = new List<Light>(GetComponentsInChildren<Light>());

        foreach (Light light in lights)
        {
            originalIntensities.Add(light, light.intensity);
        }
    }

    public void StartChangeLights()
    {
        // GetComponent returns the first Blackout on this object, which is this one when the
        // object has only one.
        GetComponent<Blackout>().DecreaseLightsForOneSecond();
    }

    public void DecreaseLightsForOneSecond()
    {
        StartCoroutine(DecreaseLightsIntensity());
    }

    private IEnumerator DecreaseLightsIntensity()
    {
        foreach (GameObject obj in lightsOff)
        {
            obj.SetActive(true);
        }

        foreach (Light light in lights)
        {
            // The light is scaled rather than set, so an intensity of 2.0 becomes 0.1; the restore
            // reads the saved value instead of dividing back.
            light.intensity *= 0.05f;
        }

        yield return new WaitForSeconds(1.5f);

        foreach (Light light in lights)
        {
            // Restoring from the saved values puts every light back to its level from Start,
            // whatever it was before this call.
            light.intensity = originalIntensities[light];
        }

        yield return new WaitForSeconds(0.1f);

        foreach (GameObject obj in lightsOn)
        {
            obj.SetActive(false);
        }
    }
}
