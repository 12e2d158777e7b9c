using UnityEngine;
using UnityEngine.Playables;

public class CinematicCreepyActivation : MonoBehaviour
{
    public PlayableDirector _creepyCinematic;
    private bool _hasPlayed = false; // To ensure the animation plays only once

    private void OnTriggerEnter(Collider other)
    {
        // Change "Player" if your player tag is named differently
        if (other.tag == "Player" && !_hasPlayed)
        {
            // Play the animation/cinematic
            _creepyCinematic.Play();

            // Ensure it only plays once
            _hasPlayed = true;
        }
    }
}
