/*
 * Plays the small-gear one-shot at this object's position each time PlayRotatingSound is called.
 */
using UnityEngine;

public class MiniGearSounds : MonoBehaviour
{
    public void PlayRotatingSound()
    {
        AudioManager.instance.PlayOneShot(FMODEvents.instance.SmallGear, transform.position);
    }
}
