/*
 * Casts a ray straight down each frame to find ground on groundLayer within groundCheckDistance.
 * It turns the hit collider's tag into a surface number for footstep audio.
 */
using UnityEngine;

public class Sound_GroundType : MonoBehaviour
{
    public LayerMask groundLayer; 
    public bool isGrounded;
    public float groundCheckDistance = 1f;

    public int MaterialValue { get; private set; }

    void Update()
    {
        RaycastHit hit;
        isGrounded = Physics.Raycast(transform.position, Vector3.down, out hit, groundCheckDistance, groundLayer);

        if (isGrounded)
        {
            switch (hit.collider.tag)
            {
                case "Wood":
                    MaterialValue = 0;
                    break;
                case "GrassSticks":
                    MaterialValue = 1;
                    break;
                case "Masonry":
                    MaterialValue = 2;
                    break;
                case "Ceramic":
                    MaterialValue = 3;
                    break;
                default:
                    // Unknown tags fall back to 0, the same as Wood; when nothing is hit,
                    // MaterialValue keeps its previous value.
                    MaterialValue = 0;
                    break;
            }
        }
    }
}
