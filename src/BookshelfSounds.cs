/*
 * Plays the moving-furniture one-shot at this object's position each time PlayBookshelfSound is
 * called.
 */
using UnityEngine;

public class BookshelfSounds : MonoBehaviour
{
    public void PlayBookshelfSound()
    {
        AudioManager.instance.PlayOneShot(FMODEvents.instance.MovingFurniture, transform.position);
    }
}
