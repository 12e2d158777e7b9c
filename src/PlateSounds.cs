/*
 * Plays the plate-move sound once at this object's position whenever PlayPlateSound is called.
 */
using UnityEngine;

public class PlateSounds : MonoBehaviour
{
   public void PlayPlateSound() {
        AudioManager.instance.PlayOneShot(FMODEvents.instance.PlateMove, transform.position);
    }
}
