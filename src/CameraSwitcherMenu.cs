/*
 * Runs a one-shot camera sequence on the menu. Start makes activeCam1 live with priority 5 and the
 * others 0. It then starts a coroutine that waits for T, gives priority to activeCam2, then to
 * activeCam3 five seconds later. After three more seconds it flips the CinemachineBrain's default
 * blend between initialBlendStyle and alternateBlendStyle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Cinemachine;

public class CameraSwitcherMenu : MonoBehaviour
{
    [SerializeField] private CinemachineVirtualCamera activeCam1;
    [SerializeField] private CinemachineVirtualCamera activeCam2;
    [SerializeField] private CinemachineVirtualCamera activeCam3;

    public CinemachineBrain cinemachineBrain;
    public CinemachineBlendDefinition.Style initialBlendStyle = CinemachineBlendDefinition.Style.EaseInOut;
    public CinemachineBlendDefinition.Style alternateBlendStyle;

    void Start()
    {
        // Only the relative values matter: the camera with 5 wins over those at 0.
        activeCam1.Priority = 5;
        activeCam2.Priority = 0;
        activeCam3.Priority = 0;

        if (cinemachineBrain == null)
        {
            // The brain falls back to the main camera's component when none is assigned in the
            // Inspector.
            cinemachineBrain = Camera.main.GetComponent<CinemachineBrain>();
        }

        StartCoroutine(SwitchCameras());
    }

    private IEnumerator SwitchCameras()
    {
        // Yielding the nested IEnumerator pauses this coroutine until WaitForKeyPress ends, that
        // is, until T is pressed.
        yield return WaitForKeyPress(KeyCode.T);

        activeCam1.Priority = 0;
        activeCam2.Priority = 5;
        activeCam3.Priority = 0;

        yield return new WaitForSeconds(5f);

        activeCam1.Priority = 0;
        activeCam2.Priority = 0;
        activeCam3.Priority = 5;

        yield return new WaitForSeconds(3f);
        // The blend change comes after the three camera switches, so those switches use the
        // brain's earlier default blend.
        ChangeBlendType();
    }
    private void ChangeBlendType()
    {
        // Any style other than initialBlendStyle, including the starting default, leads to
        // initialBlendStyle; otherwise it flips to alternateBlendStyle.
        if (cinemachineBrain.m_DefaultBlend.m_Style == initialBlendStyle)
        {
            SetBlendStyle(alternateBlendStyle);
        }
        else
        {
          SetBlendStyle(initialBlendStyle);
        }
    }
    private void SetBlendStyle(CinemachineBlendDefinition.Style blendStyle)
    {
        // Fields not set in the initializer keep their default values, so the previous blend time
        // is not carried over.
        CinemachineBlendDefinition blend = new CinemachineBlendDefinition
        {
            m_Style = blendStyle
        };
        cinemachineBrain.m_DefaultBlend = blend;
    }
    private IEnumerator WaitForKeyPress(KeyCode key)
    {
        // GetKeyDown is true only in the frame the key goes down, so the loop checks it once per
        // frame.
        while (!Input.GetKeyDown(key))
        {
            yield return null;
        }
    }
}
