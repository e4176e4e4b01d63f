/*
 * Moves a UI element once, at Awake, along one axis. The coordinate comes from the camera's aspect
 * ratio, and the other axis keeps its authored value.
 */
using UnityEngine;

public class PositionByAspectRatio : MonoBehaviour
{
    public RectTransform RectTransform;
    public eAxis Axis;
    public Vector2 MinMaxValueByAspectRatio;

    Vector2 m_OriginalPosition;

    float m_AxisPosition;
    Vector2 m_AnchoredPosition;

    void Awake()
    {
        if (RectTransform == null)
            Debug.LogError("Set RectTransform");

        m_OriginalPosition = RectTransform.anchoredPosition;

        // InverseLerp clamps to 0..1, so an aspect halfway between the Constants bounds gives the
        // midpoint of MinMaxValueByAspectRatio. An aspect beyond either bound gives that bound's
        // value.
        m_AxisPosition = Mathf.Lerp(MinMaxValueByAspectRatio.x, MinMaxValueByAspectRatio.y, Mathf.InverseLerp(Constants.MinMaxAspectRatio.x, Constants.MinMaxAspectRatio.y, Singleton<CameraManager>.Instance.Camera.aspect));

        m_AnchoredPosition.Set(Axis == eAxis.Horizontal ? m_AxisPosition : m_OriginalPosition.x, Axis == eAxis.Vertical ? m_AxisPosition : m_OriginalPosition.y);
        RectTransform.anchoredPosition = m_AnchoredPosition;
    }
}
