/*
 * Each frame, sets the URP depth-of-field focus distance to the distance from the live Cinemachine
 * virtual camera to the player. It also applies the aperture and focal length of the first
 * settings entry listed for that camera. Start looks up the Depth of Field override in the volume
 * profile; if it is missing, Update does nothing. Cameras without an entry keep the last aperture
 * and focal length applied. A live camera that is not a CinemachineVirtualCamera is skipped
 * entirely.
 */
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;
using Cinemachine;

public class FocusOnPlayer : MonoBehaviour
{
    public Transform playerTransform;
    public Volume volume;

    private DepthOfField depthOfField; 
    private CinemachineBrain cinemachineBrain; 

    [System.Serializable]
    public class CameraPostProcessSettings
    {
        public CinemachineVirtualCamera virtualCamera;
        public float aperture = 5f;
        public float focalLength = 300f;
    }

    public CameraPostProcessSettings[] cameraPostProcessSettings;

    void Start()
    {
        cinemachineBrain = Camera.main.GetComponent<CinemachineBrain>();

        // TryGet leaves depthOfField null when the profile has no such override, which is what
        // Update checks.
        if (volume.profile.TryGet(out depthOfField))
        {
            Debug.LogWarningFormat("Depth of Field found in Volume profile.");
        }
        else
        {
            Debug.LogWarningFormat("Depth of Field is not present in the Volume profile.");
        }
    }

    void Update()
    {
        if (depthOfField != null)
        {
            CinemachineVirtualCamera activeVirtualCamera = cinemachineBrain.ActiveVirtualCamera as CinemachineVirtualCamera;

            if (activeVirtualCamera != null)
            {
                // Example: a camera 4 units from the player sets the focus distance to 4, keeping
                // the player sharp as cameras cut or move.
                float distanceToPlayer = Vector3.Distance(activeVirtualCamera.transform.position, playerTransform.position);
                depthOfField.focusDistance.value = distanceToPlayer;

                foreach (var settings in cameraPostProcessSettings)
                {
                    if (settings.virtualCamera == activeVirtualCamera)
                    {
                        depthOfField.aperture.value = settings.aperture;
                        depthOfField.focalLength.value = settings.focalLength;
                        // Stops at the first match, so duplicate entries for one camera are
                        // ignored.
                        break;
                    }
                }
            }
        }
    }
}
