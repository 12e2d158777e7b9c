using UnityEngine;
using Cinemachine;

public class CameraCullingMaskSwitcher : MonoBehaviour
{
    public CinemachineVirtualCamera camWithWall;      
    public CinemachineVirtualCamera camWithoutWall;    
    public LayerMask maskWithWall;                      
    public LayerMask maskWithoutWall;                   

    private Camera mainCamera;                         

    private void Awake()
    {
        mainCamera = Camera.main;
    }

    private void Update()
    {
        // The wall camera takes priority when both are active; if neither is, the last mask stays
        // in place.
        if (camWithWall.isActiveAndEnabled)
        {
            mainCamera.cullingMask = maskWithWall;
        }
        else if (camWithoutWall.isActiveAndEnabled)
        {
            mainCamera.cullingMask = maskWithoutWall;
        }
    }
}
