/*
 * Plays a cinematic the first time the player enters this trigger and sets the shared
 * InputManager.isOnCinematic flag while it runs. The stopped handler clears the flag and
 * unsubscribes itself.
 */
using UnityEngine;
using UnityEngine.Playables;

public class PlayCinematic : MonoBehaviour
{
    public InputManager _inputManager;

    public PlayableDirector _cinematic;
    private bool hasPlayed = false;

    private void OnTriggerEnter(Collider other)
    {
        if (hasPlayed)
            return;

        if (other.CompareTag("Player"))
        {
            // Set before playing, so every later trigger entry returns early.
            hasPlayed = true;
            InputManager.isOnCinematic = true;
            _cinematic.Play();

            _cinematic.stopped += OnCinematicStopped;
        }
    }

    private void OnCinematicStopped(PlayableDirector director)
    {
        if (director == _cinematic)
        {
            InputManager.isOnCinematic = false;

            _cinematic.stopped -= OnCinematicStopped;
        }
    }
}
