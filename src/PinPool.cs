using UnityEngine;

/// <summary>The pins a lane lays out; each pin's skins are its children.</summary>
public class PinPool : MonoBehaviour
{
    private Pin[] m_Pins;

    /// <summary>The pool's pins: its child pins unless the scene sets them.</summary>
    public Pin[] Pins
    {
        get
        {
            if (m_Pins == null)
            {
                m_Pins = GetComponentsInChildren<Pin>(true);
            }

            return m_Pins;
        }
        set
        {
            m_Pins = value;
        }
    }

    private void Start()
    {
        // The saved pins come back even when the store's item tiles have not started.
        string savedPins = Singleton<DataManager>.Instance.GetString(eDataTypeString.CurrPinsSelected, string.Empty);
        if (savedPins != string.Empty)
        {
            ChoosePin(savedPins);
        }
    }

    public void HideAll()
    {
        foreach (Pin pin in Pins)
        {
            pin.gameObject.SetActive(false);
        }
    }

    /// <summary>Shows the skin of that name on every pin.</summary>
    public void ChoosePin(string i_ObjectName)
    {
        foreach (Pin pin in Pins)
        {
            pin.transform.ShowOnlyChild(i_ObjectName);
        }
    }
}
