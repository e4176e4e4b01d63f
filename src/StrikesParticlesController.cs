/*
 * Sets this object to a fixed position and rotation for each camera type. Isometric and Front each
 * have one pose, and any other eCameraType value leaves the transform unchanged.
 */
using UnityEngine;

public class StrikesParticlesController : MonoBehaviour 
{
    private void SwitchTransform(eCameraType i_CameraType)
    {
        switch (i_CameraType)
        {
            case eCameraType.Isometric:
                transform.position = new Vector3(1.3f, 2.415f, 1.59f);
                transform.rotation = Quaternion.Euler(-248.627f, 1.8739f, 0.965f);
                break;
            case eCameraType.Front:
                transform.position = new Vector3(0, 1.86f, 1.87f);
                transform.rotation = Quaternion.Euler(74, 180, 178);
                break;
        }
        
    }
}
