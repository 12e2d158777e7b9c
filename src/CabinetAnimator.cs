using UnityEngine;

public class CabinetAnimator : MonoBehaviour
{
    public Animator cabinetAnimator;
    public PickUp playerPickUp;
    public float interactionRadius = 2f;
    public InputManager inputManager;
    public Transform cabinetArea;  // Referencia al cuadrado 

    private void Update()
    {
        CheckCabinetInteraction();
    }

    private void CheckCabinetInteraction()
    {
        // getting the player's position with playerpickup for the one player that exists..
        if (Vector3.Distance(playerPickUp.player.position, cabinetArea.position) <= interactionRadius)
        {
            // Opening is blocked while holding an object or while any pickable is in range, so the
            // same key is not used for both actions.
            if (!playerPickUp.isHoldingObject && playerPickUp.GetObjectsInRangeCount() == 0)
            {
                // Only proceed if the player doesn't have any object nearby or in their hands
                if (Input.GetKeyDown(inputManager.actionKey) && !playerPickUp.isHoldingObject)
                {
                    cabinetAnimator.SetTrigger("TryOpen");
                    Debug.Log("CabinetAnimator: Player tried to open the cabinet.");
                }
            }
        }
    }

    private void OnDrawGizmosSelected()
    {
        // Optional:  wireframe sphere for interaction radius in the Scene
        Gizmos.color = Color.yellow;
        Gizmos.DrawWireSphere(cabinetArea.position, interactionRadius);
    }
}
