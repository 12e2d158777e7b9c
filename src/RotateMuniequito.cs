/*
 * Plays the muniequito's rope squeak each time a Player-tagged collider enters this trigger.
 */
using UnityEngine;

public class RotateMuniequito : MonoBehaviour
{
    public MuniequitoAnimator muniequito;

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            muniequito.PlayRopeSqueakEvent();
        }
    }

}
