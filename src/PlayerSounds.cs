/*
 * Owns reusable FMOD event instances for the player's footsteps, kick, pick-up and let-go sounds,
 * creating them in Start and releasing them in OnDestroy. Each public Play method moves its
 * instance to the player's position and starts it. The footstep methods also set a surface
 * parameter from the ground detector and a gait parameter: 0 for walking, 1 for running. The Play
 * methods rely on Start having run first.
 */
using UnityEngine;
using FMOD.Studio;

public class PlayerSounds : MonoBehaviour
{
    private EventInstance PlayerFootsteps;
    private EventInstance PlayerKick;
    private EventInstance PlayerPickUp;
    private EventInstance PlayerLetGo;

    [SerializeField] private Sound_GroundType _soundGroundType;

    /// <summary>
    /// These IDs are filled from fixed values in Start rather than looked up by name, so they must
    /// match the parameters of the footsteps event.
    /// </summary>
    private PARAMETER_ID SurfaceParamID;
    private PARAMETER_ID GaitParamID;

    void Start()
    {
        PlayerFootsteps = FMODUnity.RuntimeManager.CreateInstance(FMODEvents.instance.PlayerFootsteps);
        PlayerKick = FMODUnity.RuntimeManager.CreateInstance(FMODEvents.instance.PlayerKick);
        PlayerPickUp = FMODUnity.RuntimeManager.CreateInstance(FMODEvents.instance.PlayerPickUp);
        PlayerLetGo = FMODUnity.RuntimeManager.CreateInstance(FMODEvents.instance.PlayerLetGo);

       
        SurfaceParamID.data1 = 625043280;
        SurfaceParamID.data2 = 177166557;

        GaitParamID.data1 = 3659547897;
        GaitParamID.data2 = 119877790;
    }

    public void PlayWalkEvent()
    {
        PlayerFootsteps.set3DAttributes(FMODUnity.RuntimeUtils.To3DAttributes(transform.position));
        // MaterialValue is the last surface Sound_GroundType detected, and it is kept even while
        // the player is off the ground.
        PlayerFootsteps.setParameterByID(SurfaceParamID, _soundGroundType.MaterialValue);
        PlayerFootsteps.setParameterByID(GaitParamID, 0);
        // Starting an instance that is already playing restarts it, so a new step replaces one
        // still sounding instead of layering over it.
        PlayerFootsteps.start();
    }
    public void PlayRunEvent()
    {
        PlayerFootsteps.set3DAttributes(FMODUnity.RuntimeUtils.To3DAttributes(transform.position));
        PlayerFootsteps.setParameterByID(SurfaceParamID, _soundGroundType.MaterialValue);
        PlayerFootsteps.setParameterByID(GaitParamID, 1);
        PlayerFootsteps.start();
    }
    public void PlayKickEvent()
    {
        PlayerKick.set3DAttributes(FMODUnity.RuntimeUtils.To3DAttributes(transform.position));
        PlayerKick.start();
    }

    public void PlayPickUpEvent()
    {
        PlayerPickUp.set3DAttributes(FMODUnity.RuntimeUtils.To3DAttributes(transform.position));
        PlayerPickUp.start();
    }
    public void PlayLetGoEvent()
    {
        PlayerLetGo.set3DAttributes(FMODUnity.RuntimeUtils.To3DAttributes(transform.position));
        PlayerLetGo.start();
    }

    private void OnDestroy()
    {
        // Footsteps stop at once; the other sounds are released to finish playing.
        PlayerFootsteps.stop(FMOD.Studio.STOP_MODE.IMMEDIATE);
        PlayerFootsteps.release();
        PlayerKick.release();
        PlayerPickUp.release();
        PlayerLetGo.release();
    }
}
