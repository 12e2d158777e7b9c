/*
 * When a Player-tagged collider enters, spawns the optional particle effect at this object's pose
 * and then destroys this object.
 */
using UnityEngine;

public class Collectible : MonoBehaviour
{
    public GameObject particleEffect; 

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player")) 
        {
            if (particleEffect != null)
            {
                Instantiate(particleEffect, transform.position, transform.rotation);
            }

            Destroy(gameObject); 
        }
    }
}
