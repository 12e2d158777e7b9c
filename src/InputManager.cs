/*
 * Reads keyboard input and turns it into game events. Update always handles the pause key, raising
 * Pause and showing VolumeMenu according to isGamePaused. While either static flag isGamePaused or
 * isOnCinematic is set, Update and FixedUpdate return early. Otherwise, Update raises Hear on Tab
 * press and release, Action with a toggled bool on Space, and Restart on R. FixedUpdate only
 * clears the player model's isMoving flag when no WASD key is held. Start subscribes the cursor
 * lock and unlock handlers to their events.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class InputManager : MonoBehaviour
{
    [SerializeField] private bool isOnCinematicCheck;
    [SerializeField] private bool isGamePausedCheck;
    public PlayerMovement model;
    public Vector2 movement;
    public float xAxis;
    public float zAxis;
    /// <summary>
    /// Starts true, so gameplay input stays blocked until other code clears it. Being static, it is
    /// shared by every instance and read directly by PlayerMovement and InvisibleWall.
    /// </summary>
    public static bool isOnCinematic = true; // Propiedad estática
    public static bool isGamePaused = false; // Static para gestionar bloqueo de input
    private bool action; //Bool para leer la acción del personaje

    [SerializeField] GameObject VolumeMenu;

    [Header("Action Inputs")]
    public KeyCode actionKey = KeyCode.Space;
    public KeyCode hearKey = KeyCode.Tab;
    public KeyCode restartKey = KeyCode.R;
    public KeyCode pauseKey = KeyCode.Escape;

    [Header("MovementsInputs")]
    [SerializeField] KeyCode left;
    [SerializeField] KeyCode right;
    [SerializeField] KeyCode forward;
    [SerializeField] KeyCode back;
    public KeyCode lastInput;
    [SerializeField] float howMuchBeingPressed;

    private void Start()
    {
        CursorHandler();

        // Assigned here, so these replace any values set in the Inspector.
        forward = KeyCode.W;
        back = KeyCode.S;
        right = KeyCode.D;
        left = KeyCode.A;
    }

    private void Update()
    {
        // Copies the static flags into serialized fields, so they can be watched in the Inspector.
        isOnCinematicCheck = isOnCinematic;
        isGamePausedCheck = isGamePaused;
        //Pausa el juego
        if (Input.GetKeyDown(pauseKey))
        {
            EventManager.ExecuteEvent(EventType.Pause);
            // VolumeMenu follows isGamePaused as it stands right after Pause is raised.
            VolumeMenu.SetActive(isGamePaused);
        }
        // The pause check sits above this return, so the game can still be unpaused while input is
        // blocked.
        if (isGamePaused || isOnCinematic) return;


        //Acción
        ActionHandler();

        //reinicia la escena.
        if (Input.GetKeyDown(restartKey))
        {
            EventManager.ExecuteEvent(EventType.Restart);
        }
    }

    private void FixedUpdate()
    {
        if (isGamePaused || isOnCinematic) return;
        //Movimiento del jugador
        MovementHandler();
    }

    void MovementHandler()
    {
        // With no model assigned, movement input is ignored here.
        if (model == null) return;

        //Resetea el movimiento de Bean si no están siendo pulsadas las teclas de movimiento.
        if (!Input.GetKey(forward) && !Input.GetKey(back) && !Input.GetKey(right) && !Input.GetKey(left))
        {
            model.isMoving = false;
        }
    }

    void ActionHandler()
    {
        //Puzzle auditivo
        if (Input.GetKeyDown(hearKey))
        {
            // Hear is raised with true on press and false on release, so listeners can track
            // whether the key is held.
            EventManager.ExecuteEvent(EventType.Hear, true);
        }
        else if (Input.GetKeyUp(hearKey))
        {
            EventManager.ExecuteEvent(EventType.Hear, false);
        }

        //Acción.
        if (Input.GetKeyDown(actionKey))
        {
            // Each press flips the value, so Action alternates between true and false; listeners
            // that ignore the argument react to every press.
            action = !action; //Alterna entre los dos estados del boolean

            EventManager.ExecuteEvent(EventType.Action, action);

        }
    }
    void CursorHandler()
    {
        // Subscribing in Start means the handlers only work once this object has started.
        EventManager.SubscribeToEvent(EventType.LockCursor, LockCursor);
        EventManager.SubscribeToEvent(EventType.UnlockCursor, UnlockCursor);
    }
    void LockCursor(params object[] parameterContainer)
    {
        Cursor.visible = false;
        Cursor.lockState = CursorLockMode.Locked;
    }
    void UnlockCursor(params object[] parameterContainer)
    {
        Cursor.visible = true;
        Cursor.lockState = CursorLockMode.None; //set to Confined if you want to use it throughout gameplay
    }
}
