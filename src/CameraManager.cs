using UnityEngine;

/// <summary>
/// The main camera: its background colour changes with every lane, and its view switches between
/// the isometric and the front pose (the strike particles follow the view).
/// </summary>
public class CameraManager : Singleton<CameraManager>
{
    public Camera Camera;

    /// <summary>Background colours, one after another on each lane switch.</summary>
    public Color[] BgColors = new Color[0];

    [Header("Views")]
    public eCameraType CameraType = eCameraType.Isometric;
    /// <summary>The camera's pose for each eCameraType (Isometric, Front).</summary>
    public Transform[] Views = new Transform[0];
    /// <summary>GUIManager.CameraSwitchButton's sprite for each eCameraType (optional).</summary>
    public Sprite[] ViewIcons = new Sprite[0];
    /// <summary>Told the view by SwitchTransform(eCameraType).</summary>
    public StrikesParticlesController StrikesParticles;

    private int m_BgColorIndex;

    public override void Awake()
    {
        base.Awake();
        if (Camera == null)
        {
            Camera = GetComponent<Camera>();
        }
    }

    /// <summary>The starting view (CameraType) applied as the switch applies it.</summary>
    private void Start()
    {
        SetCameraType(CameraType);
    }

    public void SwitchBgColor()
    {
        if (BgColors.Length == 0)
        {
            return;
        }

        m_BgColorIndex = (m_BgColorIndex + 1) % BgColors.Length;
        Camera.backgroundColor = BgColors[m_BgColorIndex];
    }

    /// <summary>The other view (the camera switch button's click).</summary>
    public void SwitchCamera()
    {
        SetCameraType(CameraType == eCameraType.Isometric ? eCameraType.Front : eCameraType.Isometric);
    }

    public void SetCameraType(eCameraType i_CameraType)
    {
        CameraType = i_CameraType;
        int index = (int)i_CameraType;
        if (index < Views.Length && Views[index] != null)
        {
            Camera.transform.position = Views[index].position;
            Camera.transform.rotation = Views[index].rotation;
        }

        GUIManager gui = Singleton<GUIManager>.Instance;
        if (index < ViewIcons.Length && gui != null && gui.CameraSwitchButton != null)
        {
            gui.CameraSwitchButton.sprite = ViewIcons[index];
        }

        if (StrikesParticles != null)
        {
            StrikesParticles.SendMessage("SwitchTransform", i_CameraType, SendMessageOptions.DontRequireReceiver);
        }
    }
}
