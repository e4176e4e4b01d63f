using UnityEngine;

public class PositionByAspectRatio : MonoBehaviour
{
    public RectTransform RectTransform;
    public eAxis Axis;
    public Vector2 MinMaxValueByAspectRatio;

    Vector2 m_OriginalPosition;

    float m_dummyfloat;
    Vector2 m_dummyVector2;

    void Awake()
    {
        if (RectTransform == null)
            Debug.LogError("Set RectTransform");

        m_OriginalPosition = RectTransform.anchoredPosition;

        m_dummyfloat = Mathf.Lerp(MinMaxValueByAspectRatio.x, MinMaxValueByAspectRatio.y, Mathf.InverseLerp(Constants.MinMaxAspectRatio.x, Constants.MinMaxAspectRatio.y, Singleton<CameraManager>.Instance.Camera.aspect));

        m_dummyVector2.Set(Axis == eAxis.Horizontal ? m_dummyfloat : m_OriginalPosition.x, Axis == eAxis.Vertical ? m_dummyfloat : m_OriginalPosition.y);
        RectTransform.anchoredPosition = m_dummyVector2;
    }
}
