using UnityEngine;

/// <summary>
/// A diamond on the lane, collected once by the ball in play (trigger): the value goes to the
/// player's diamonds with a pickup sound and a floating text. It stays hidden until a level is laid
/// out on the lane (the gift lane: until its Init).
/// </summary>
public class Diamond : MonoBehaviour
{
    /// <summary>Diamonds added on pickup (the Game sets 1 for Diamonds1, 2 for Diamonds2).</summary>
    public int Value = 1;
    public bool IsRotating;
    /// <summary>Degrees per second about the vertical while rotating.</summary>
    public float RotationSpeed = 90f;

    public bool IsCollected { get; private set; }

    /// <summary>Placed on a level's diamond spot, shown.</summary>
    public void SetPosition(Transform i_Position)
    {
        transform.localPosition = i_Position.localPosition;
        Show();
    }

    /// <summary>Shown and collectable again.</summary>
    public void Show()
    {
        IsCollected = false;
        setVisible(true);
    }

    private void Update()
    {
        if (IsRotating)
        {
            transform.Rotate(0f, RotationSpeed * Time.deltaTime, 0f, Space.World);
        }
    }

    private void OnTriggerEnter(Collider i_Other)
    {
        if (IsCollected || !i_Other.CompareTag(Tags.Ball))
        {
            return;
        }

        IsCollected = true;
        setVisible(false);

        Singleton<DataManager>.Instance.AddDiamonds(Value, true);
        Singleton<SoundManager>.Instance.PlayDiamondPickupSound();

        // The floating text for a value: DiamondTexts[0] reads +1, DiamondTexts[1] reads +2.
        GUIManager gui = Singleton<GUIManager>.Instance;
        int textIndex = Mathf.Clamp(Value - 1, 0, gui.DiamondTexts.Length - 1);
        gui.SetDiamondText(textIndex, transform.position, null);
    }

    /// <summary>Hidden: no renderer drawn and no trigger met; the object itself stays active.</summary>
    private void setVisible(bool i_IsVisible)
    {
        foreach (Renderer meshRenderer in GetComponentsInChildren<Renderer>(true))
        {
            meshRenderer.enabled = i_IsVisible;
        }

        foreach (Collider trigger in GetComponentsInChildren<Collider>(true))
        {
            trigger.enabled = i_IsVisible;
        }
    }
}
