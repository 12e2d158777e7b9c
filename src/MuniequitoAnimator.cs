/*
 * Sets the Animator's isRotating and isFalling bools and plays matching sounds. Start creates one
 * FMOD instance of the rope-squeak event. PlayRopeSqueakEvent moves that instance to
 * _listeningPoint and starts it, while PlayFall fires a one-shot body-fall sound. OnDestroy stops
 * the instance immediately and releases it.
 */
using UnityEngine;
using FMODUnity;
using FMOD.Studio;

public class MuniequitoAnimator : MonoBehaviour
{
    private Animator _muniequitoAnimator;

    [SerializeField] private Transform _listeningPoint;
    private  EventInstance RopeSqueak;

    void Start()
    {
        RopeSqueak = RuntimeManager.CreateInstance(FMODEvents.instance.RopeSqueak);
        _muniequitoAnimator = GetComponent<Animator>();
    }

   public void PlayRopeSqueakEvent()
    {
        _muniequitoAnimator.SetBool("isRotating", true);
        RopeSqueak.set3DAttributes(RuntimeUtils.To3DAttributes(_listeningPoint.position));
        RopeSqueak.start();
    }

    public void PlayFallingEvent()
    {
        _muniequitoAnimator.SetBool("isFalling", true);
     
      
    }

    public void PlayFall()
    {
        AudioManager.instance.PlayOneShot(FMODEvents.instance.BodyFall, transform.position);
    }

    private void OnDestroy()
    {
        RopeSqueak.stop(FMOD.Studio.STOP_MODE.IMMEDIATE);
        RopeSqueak.release();
    }
}
