/*
 * Drives CameraClass each physics step: spins the skybox and, by status, runs following or
 * dragging, counts down a shake, or holds still in Chronos status.
 */
using DG.Tweening;
using UnityEngine;

public class CameraCon : CameraClass
{

    public void Awake()
    {
        // The camera renders nothing until Start has placed it.
        GetComponent<Camera>().cullingMask = 0;
    }
    private void Start()
    {
        startFree();

        // From then on, every layer except 15 is drawn.
        GetComponent<Camera>().cullingMask = ~(1 << 15);

    }

    private void FixedUpdate()
    {
        float rotation = RenderSettings.skybox.GetFloat("_Rotation");
        RenderSettings.skybox.SetFloat("_Rotation", rotation + 0.1f);

        if (Target != null)
        {
            switch (cameraStatus)
            {
                case CameraStatus.Folling:
                case CameraStatus.FreeAngle:
                    CameraFree(false);
                    break;
                case CameraStatus.Shanke:
                    ShankEnd();
                    break;
                case CameraStatus.Chronos:
                    break;
            }
        }
    }

    public void OnDestroy()
    {
        // Puts the skybox rotation back to 0 when the camera goes away.
        RenderSettings.skybox.SetFloat("_Rotation", 0);
    }

}
