/*
 * Sets a uniform scale once, at Awake, interpolated between MinMaxValueByAspectRatio by where the
 * camera aspect lies within Constants.MinMaxAspectRatio (clamped).
 */
using UnityEngine;

public class ScaleByAspectRatio : MonoBehaviour
{
    public Vector2 MinMaxValueByAspectRatio;

    void Awake()
    {
        transform.localScale = Vector3.one * Mathf.Lerp(MinMaxValueByAspectRatio.x, MinMaxValueByAspectRatio.y, Mathf.InverseLerp(Constants.MinMaxAspectRatio.x, Constants.MinMaxAspectRatio.y, Singleton<CameraManager>.Instance.Camera.aspect));
    }
}
