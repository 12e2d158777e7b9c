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
        // The live camera's mask is used; if neither is live, the last mask stays in place.
        if (CinemachineCore.Instance.IsLive(camWithWall))
        {
            mainCamera.cullingMask = maskWithWall;
        }
        else if (CinemachineCore.Instance.IsLive(camWithoutWall))
        {
            mainCamera.cullingMask = maskWithoutWall;
        }
    }
}
