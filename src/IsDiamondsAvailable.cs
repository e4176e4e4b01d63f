/*
 * Drives a diamond-priced continue or skip-level button whose price climbs by 5 with each use.
 * OnEnable shows the current price and enables the button only if the balance covers it. A click
 * hands the price to GUIManager and raises the next price.
 */
using UnityEngine;
using UnityEngine.UI;

public class IsDiamondsAvailable : MonoBehaviour
{
    public Text DiamondsValueText;
    public int MaxDiamondsValue = 15;
    public int DiamondsValue = 5;

    /// <summary>
    /// The multiplier is capped at MaxDiamondsValue / 5 - 1. With the defaults 15 and 5 it runs 0,
    /// 1, 2, so prices run 5, 10, 15 and stay at 15 after that.
    /// </summary>
    private int DiamondsMultiplier { get { return Mathf.Clamp(m_DiamondsMultiplier, 0, MaxDiamondsValue / 5 - 1); } set { m_DiamondsMultiplier = value; } }
    private int CurrentDiamondsValue { get { return Mathf.Clamp(DiamondsValue + 5 * DiamondsMultiplier, 0, MaxDiamondsValue); } }
    private Image m_Image;
    private Button m_Button;

    public bool IsSkipLevel;
    public bool Hide;
    public Image[] DisableImages;
    public bool DisableInteraction = true;

    private int m_DiamondsMultiplier;

    private void Awake()
    {
        DiamondsMultiplier = 0;
    }

    void OnEnable()
    {
        if (m_Image == null)
        {
            m_Image = GetComponent<Image>();
        }
        if (m_Button == null)
        {
            m_Button = GetComponent<Button>();
        }
        if (DiamondsValueText == null)
        {
            DiamondsValueText = GetComponentInChildren<Text>();
        }

        // Interaction is reset on each enable, which undoes the lock set by the click handler;
        // enableButton may then turn it off again if diamonds are short.
        m_Button.interactable = true;
        m_Button.AddListener(onDiamondsContinueClicked);        

        DiamondsValueText.text = string.Format("{0}", CurrentDiamondsValue);
        enableButton(Singleton<DataManager>.Instance.GetInt(eDataTypeInt.Diamonds) >= CurrentDiamondsValue);
    }


    void OnDisable()
    {
        if (m_Button != null)
        {
            m_Button.RemoveListener(onDiamondsContinueClicked);
        }
    }

    private void onDiamondsContinueClicked()
    {
        // Locking the button blocks repeat clicks until the next OnEnable.
        m_Button.interactable = false;
        
        if (IsSkipLevel)
        {
            Singleton<GUIManager>.Instance.SkipLevelGameUIWithDiamonds(CurrentDiamondsValue);
        }
        else
        {
            Singleton<GUIManager>.Instance.ContinueGameUIWithDiamonds(CurrentDiamondsValue);
        }

        // The multiplier is raised after the current price has been spent, so only the next
        // showing reflects the higher price.
        DiamondsMultiplier++;
    }

    private void enableButton(bool i_Show)
    {
        if (Hide)
        {
            if (m_Image != null)
            {
                m_Image.enabled = i_Show;
            }

            if (m_Button != null)
            {
                m_Button.enabled = i_Show;
            }
        }

        if (DisableInteraction && m_Button != null)
        {
            m_Button.interactable = i_Show;

            foreach (Image i in DisableImages)
            {
                if (i != null)
                {
                    // Listed images are tinted with the button's own disabled color, so they match
                    // it when the price is unaffordable.
                    i.color = i_Show ? Color.white : m_Button.colors.disabledColor;
                }
            }
        }
    }
}
