using UnityEngine;

/// <summary>
/// Tank-style controls: left and right turn, forward and back move along the facing direction.
/// </summary>
[RequireComponent(typeof(CharacterController))]
public class TankMovement : MonoBehaviour
{
    public float moveSpeed = 3f; // Movement speed
    public float turnSpeed = 150f; // Turning speed
    public float backwardSpeedFactor = 0.5f; // Slower backward speed
    public float gravity = 9.8f; // Gravity force

    private CharacterController characterController;
    private Vector3 moveDirection = Vector3.zero;

    void Start()
    {
        characterController = GetComponent<CharacterController>();
    }

    void Update()
    {
        // Handle turning
        float turn = Input.GetAxis("Horizontal"); // A/D keys
        transform.Rotate(0, turn * turnSpeed * Time.deltaTime, 0);

        // Handle forward/backward movement
        float moveInput = Input.GetAxis("Vertical"); // W/S keys

        // Use slower speed if moving backward
        float adjustedSpeed = moveInput < 0 ? moveSpeed * backwardSpeedFactor : moveSpeed;
        // The fall speed builds up frame by frame until the controller is grounded.
        float fallSpeed = characterController.isGrounded ? 0f : moveDirection.y;
        moveDirection = transform.forward * moveInput * adjustedSpeed;
        moveDirection.y = fallSpeed - gravity * Time.deltaTime;

        // Apply movement
        characterController.Move(moveDirection * Time.deltaTime);
    }
}
