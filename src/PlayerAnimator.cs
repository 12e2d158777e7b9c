/*
 * Copies the player's walking, holding and hearing flags into Animator booleans every frame. It
 * also exposes two methods that set or clear the shared cinematic input flag.
 */
using UnityEngine;

public class PlayerAnimator : MonoBehaviour
{
    [SerializeField] private PlayerMovement _playerMovement;
    [SerializeField] private Animator _animator;

    public PickUp myPickUp;

    public FeedbackManager myFeedback;

    private void Update()
    {
        // Without an animator the frame is skipped.
        if (_animator == null)
            return;

        _animator.SetBool("isWalking", _playerMovement.isMoving);
        _animator.SetBool("isHolding", myPickUp.isHoldingObject);
        _animator.SetBool("IsUncovered", myFeedback.isHearing);
    }

    public void SetOnCinematic()
    {
        InputManager.isOnCinematic = true;
    }

    public void SetOffCinematic()
    {
        InputManager.isOnCinematic = false;
    }
}
