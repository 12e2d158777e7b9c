/*
 * Sits as an invisible barrier that is destroyed when PuzzleOK is raised. When the Player enters
 * it, it plays the cinematic and sets the UI bar depleting. If the player has a Rigidbody, it also
 * pushes the player along world −Z for forceDuration seconds. During the push,
 * InputManager.isOnCinematic is true, which blocks movement and actions.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.UI;

using System.Collections;
public class InvisibleWall : MonoBehaviour
{
    public SoundMachine SoundMachine;
    public TextMeshProUGUI messageText;
    public UIBarController uIBarController;
    public PlayableDirector _cinematic;
    public InputManager _intputManager;
    private void Start()
    {
        // Once PuzzleOK destroys the object, the trigger below stops firing, so the player can
        // pass.
        EventManager.SubscribeToEvent(EventType.PuzzleOK, Action);
    }
    public void Action(params object[] parameterContainer)
    {
        Destroy(this.gameObject);
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            _cinematic.Play();
            uIBarController.isDepleting = true; // Set depletion to true when the player enters the trigger

            // A player without a Rigidbody still gets the cinematic and depletion, but no push.
            Rigidbody playerRigidbody = other.GetComponent<Rigidbody>();
            if (playerRigidbody != null)
            {
                StartCoroutine(ApplyForceOverTime(playerRigidbody));
            }
        }
    }
    private void OnCinematicEnd(PlayableDirector director)
    {
        InputManager.isOnCinematic = false;
    }
    void OnDestroy()
    {
        
    }

    [Header("Force Settings")]
    [SerializeField] private float backtrackForce = 100f;  // Adjust the force as necessary
    [SerializeField] private float forceDuration = 3f;
    private IEnumerator ApplyForceOverTime(Rigidbody playerRigidbody)
    {
        // Setting the shared static flag blocks InputManager's actions and zeroes PlayerMovement's
        // axes for the push.
        InputManager.isOnCinematic = true;
        float elapsedTime = 0f; 

        while (elapsedTime < forceDuration)
        {
            // Apply continuous backward force
            Vector3 backDirection = new Vector3(0, 0, -backtrackForce); // Adjust based on your desired direction
            // The per-frame amounts add up to about backtrackForce × forceDuration, so 100 × 3
            // gives roughly 300 units/s of total velocity change along −Z.
            playerRigidbody.AddForce(backDirection * Time.deltaTime, ForceMode.VelocityChange); // Use deltaTime for frame independence
            elapsedTime += Time.deltaTime;
            
            yield return null; // Wait for the next frame
        }

        // The flag is cleared unconditionally, so this also ends any cinematic lock set elsewhere.
        InputManager.isOnCinematic = false;

    }

}
