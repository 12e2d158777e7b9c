/*
 * Plays one-shot cabinet sounds at this object's position: one for opening it and one for a forced
 * attempt to open it.
 */
using UnityEngine;

public class SmallCabinetSounds : MonoBehaviour
{
   public void PlaySmallCabinetSound() {
        AudioManager.instance.PlayOneShot(FMODEvents.instance.OpenSmallCabinet, transform.position);
    }
    public void PlayTryOpenDoor()
    {
        AudioManager.instance.PlayOneShot(FMODEvents.instance.ForcingSmallCabinet, transform.position);
    }
}
