/*
 * Moves the Rigidbody relative to the camera. Each physics step reads the raw input axes, which
 * are forced to 0 while InputManager is paused or in a cinematic. It builds a flat direction from
 * the camera transform, which is refreshed from the active virtual camera only while the player
 * stands still. As a result, a camera cut during movement keeps the old controls until input
 * stops. Horizontal velocity is replaced each step and vertical velocity is kept.
 */
using UnityEngine;
using Cinemachine;

[RequireComponent(typeof(Rigidbody))]
public class PlayerMovement : MonoBehaviour
{
    public float moveSpeed = 5f;
    [SerializeField] private Rigidbody rb;
    public bool isMoving;
    private Vector3 lastMovementDirection = Vector3.zero;
    /// <summary>
    /// This transform defines which way W and D point; it is updated only while the player is not
    /// moving.
    /// </summary>
    private Transform lastCameraTransform;
    [SerializeField] private CinemachineBrain cinemachineBrain;

    void Start()
    {
        if (rb == null)
        {
            rb = GetComponent<Rigidbody>();
        }

        // Always taken from the main camera, so any Inspector value is replaced.
        cinemachineBrain = Camera.main.GetComponent<CinemachineBrain>();
        if (cinemachineBrain.ActiveVirtualCamera != null)
        {
            lastCameraTransform = cinemachineBrain.ActiveVirtualCamera.VirtualCameraGameObject.transform;
        }
    }

    void FixedUpdate()
    {

        CinemachineVirtualCameraBase activeCamera = cinemachineBrain.ActiveVirtualCamera as CinemachineVirtualCameraBase;
        // Paused or in a cinematic, the axes read 0, as InputManager blocks the rest of the input.
        bool inputLocked = InputManager.isGamePaused || InputManager.isOnCinematic;
        float horizontal = inputLocked ? 0 : Input.GetAxisRaw("Horizontal");
        float vertical = inputLocked ? 0 : Input.GetAxisRaw("Vertical");

        if (horizontal != 0 || vertical != 0)
        {
            if (activeCamera != null && lastCameraTransform != activeCamera.transform)
            {
                if (isMoving)
                {
                    activeCamera = lastCameraTransform.GetComponent<CinemachineVirtualCameraBase>();
                }
            }

            Vector3 cameraRight = lastCameraTransform.right;
            // The forward axis is flattened so a camera tilted downward still moves the player
            // level; normalizing restores unit length after the projection shortens it.
            Vector3 cameraForward = Vector3.ProjectOnPlane(lastCameraTransform.forward, Vector3.up);

            cameraRight.Normalize();
            cameraForward.Normalize();

            // Normalizing keeps diagonals at full speed: input (1, 1) gives length 1, not about
            // 1.41.
            Vector3 movement = (cameraRight * horizontal + cameraForward * vertical).normalized;
            lastMovementDirection = movement;
            isMoving = true;
        }
        else
        {
            isMoving = false;
        }

        if (!isMoving)
        {
            if (activeCamera != null)
            {
                // The frame is switched only while idle, so the direction does not jump mid-move
                // when the live camera changes.
                lastCameraTransform = activeCamera.transform;
            }
        }

        MovePlayer(isMoving ? lastMovementDirection : Vector3.zero);
    }
    private void MovePlayer(Vector3 direction)
    {
        // Keeping the y component leaves gravity and falling to the physics engine, while x and z
        // are set directly each step.
        rb.velocity = direction * moveSpeed + new Vector3(0, rb.velocity.y, 0);
    }
}
