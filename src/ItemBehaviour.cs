/*
 * Represents one shop entry for a ball, lane or pin, chosen by DataToLoad. It works out whether
 * the item is owned and shows the lock and price to match. On Select it applies the item, buys it
 * with diamonds, or flashes the price when the player can't afford it. Selection is exclusive per
 * category: GUIManager's deselect delegate clears every subscribed item before the chosen one
 * lights its Selector. The chosen name is saved as a string so that Start can restore it next
 * time.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ItemBehaviour : MonoBehaviour
{
    public Item Item;
    public eDataTypeString DataToLoad;
    public Image Selector;
    public Image Icon;
    public Color GrayedOutColor;
    public GameObject Lock;
    public GameObject PriceTag;
    public GameObject PriceText;
    public Text CostText;
    public Image Diamond;

    private bool m_CanBuy;
    private bool m_IsUnlocked;

    void OnEnable()
    {
        // Runs before the subscriptions, so m_CanBuy reflects the current balance even if no
        // change event fires.
        CheckBalance();
        if (Singleton<GUIManager>.Instance != null)
        {
            if (DataToLoad == eDataTypeString.CurrBallSelected)
            {
                Singleton<GUIManager>.Instance.BallsItemDeselect += Deselect;
            }
            if (DataToLoad == eDataTypeString.CurrLanesSelected)
            {
                Singleton<GUIManager>.Instance.LanesItemDeselect += Deselect;
            }
            if (DataToLoad == eDataTypeString.CurrPinsSelected)
            {
                Singleton<GUIManager>.Instance.PinsItemDeselect += Deselect;
            }
        }
        if (Singleton<DataManager>.Instance != null)
        {
            Singleton<DataManager>.Instance.OnDiamondsValueChanged += UpdateBalance;
        }

        // The ownership key is the enum name followed by the object name: CurrBallSelected plus
        // Red gives CurrBallSelectedRed. Free items, and all items once everything is unlocked,
        // count as owned without that key.
        if (Item.Cost > 0 && !Singleton<DataManager>.Instance.LoadUnique(DataToLoad + Item.ObjectName) && !Singleton<DataManager>.Instance.IsAllUnlocked)
        {
            m_IsUnlocked = false;
        }
        else
        {
            m_IsUnlocked = true;
        }

        SetInfo();
    }

    void OnDisable()
    {
        if (Singleton<GUIManager>.Instance != null)
        {
            if (DataToLoad == eDataTypeString.CurrBallSelected)
            {
                Singleton<GUIManager>.Instance.BallsItemDeselect -= Deselect;
            }
            if (DataToLoad == eDataTypeString.CurrLanesSelected)
            {
                Singleton<GUIManager>.Instance.LanesItemDeselect -= Deselect;
            }
            if (DataToLoad == eDataTypeString.CurrPinsSelected)
            {
                Singleton<GUIManager>.Instance.PinsItemDeselect -= Deselect;
            }
        }
        if (Singleton<DataManager>.Instance != null)
        {
            Singleton<DataManager>.Instance.OnDiamondsValueChanged -= UpdateBalance;
        }
    }

    void Start()
    {
        if(DataToLoad != eDataTypeString.CurrBallSelected && DataToLoad != eDataTypeString.CurrLanesSelected && DataToLoad != eDataTypeString.CurrPinsSelected)
            Debug.LogError("Please choose the appropriate DataToLoad");

        // With nothing saved yet, the item at sibling index 1 is taken as the default; if that
        // item is locked, Select takes the purchase path.
        if (Singleton<DataManager>.Instance.GetString(DataToLoad) == Item.ObjectName || (Singleton<DataManager>.Instance.GetString(DataToLoad) == string.Empty && transform.GetSiblingIndex() == 1))
        {
            Select();
        }
        else
        {
            Selector.enabled = false;
        }
    }

    public void SetInfo()
    {
        if (Icon != null)
        {
            Icon.sprite = Item.Sprite;
        }
        
        if (m_IsUnlocked)
        {
            if (Lock != null)
            {
                Lock.SetActive(false);
            }
            if (PriceText != null)
            {
                PriceText.SetActive(false);
            }
            if (PriceTag != null)
            {
                PriceTag.SetActive(false);
            }
        }
        else
        {
            if (Lock != null)
            {
                Lock.SetActive(true);
            }
            if (PriceText != null)
            {
                PriceText.SetActive(true);
            }
            if (PriceTag != null)
            {
                PriceTag.SetActive(true);
            }
            if (CostText != null)
            {
                CostText.text = Item.Cost.ToString();
            }
        }
    }

    public void Select()
    {
        if (m_IsUnlocked)
        {
            SelectThis();
        }
        else
        {
            if (m_CanBuy == false)
            {
                Debug.Log("Get to work brother!!!!");
                // Any running flash is finished first, then the red flash plays twice as a yoyo,
                // 0.125 s out and 0.125 s back.
                CostText.DOKill(true);
                CostText.DOColor(Color.red, 0.125f).SetLoops(2, LoopType.Yoyo);
            }
            else
            {
                GoogleAnalyticsV4.instance.LogEvent("Item", string.Format("User bought {0} for {1} diamonds", Item.ObjectName, Item.Cost), "None", 0L);
                Singleton<DataManager>.Instance.AddDiamonds(-(Item.Cost), false, true);
                // Ownership is marked before SelectThis and SetInfo, so the lock and price tag
                // hide now and later enables find the saved key.
                m_IsUnlocked = true;
                Singleton<DataManager>.Instance.SaveUnique(DataToLoad + Item.ObjectName);
                SelectThis();
                SetInfo();
            }
        }
    }

    private void SelectThis()
    {
        // The category deselect clears every subscribed Selector, this one included, so it must
        // fire before this Selector is enabled.
        if (DataToLoad == eDataTypeString.CurrBallSelected)
        {
            Singleton<GUIManager>.Instance.BallsItemDeselect();
        }
        if (DataToLoad == eDataTypeString.CurrLanesSelected)
        {
            Singleton<GUIManager>.Instance.LanesItemDeselect();
        }
        if (DataToLoad == eDataTypeString.CurrPinsSelected)
        {
            Singleton<GUIManager>.Instance.PinsItemDeselect();
        }

        Selector.enabled = true;
        Singleton<DataManager>.Instance.SaveString(DataToLoad, Item.ObjectName);
        switch (DataToLoad)
        {
            case eDataTypeString.CurrBallSelected:
                {
                    Singleton<GameManager>.Instance.CurrentGame.BowlingBall.ChooseBall(Item.ObjectName);
                } break;
            case eDataTypeString.CurrLanesSelected:
                {
                    // The lane's trajectory colour is stored as an RGBA hex string alongside the
                    // lane choice.
                    Singleton<DataManager>.Instance.SaveString(eDataTypeString.CurrDotsColor, ColorUtility.ToHtmlStringRGBA(Item.TrajectoryColor));
                    Singleton<LanesManager>.Instance.ChooseLane(Item.ObjectName, Item.TrajectoryColor);
                } break;
            case eDataTypeString.CurrPinsSelected:
                {
                    // Pins are applied to both the current and the next game, so the choice holds
                    // across the round change.
                    Singleton<GameManager>.Instance.CurrentGame.PinPool.ChoosePin(Item.ObjectName);
                    Singleton<GameManager>.Instance.NextGame.PinPool.ChoosePin(Item.ObjectName);
                } break;
        }
    }

    private void Deselect()
    {
        this.Selector.enabled = false;
    }

    private void CheckBalance()
    {
        UpdateBalance(Singleton<DataManager>.Instance.GetInt(eDataTypeInt.Diamonds));
    }

    void UpdateBalance(int diamonds)
    {
        // m_CanBuy follows every diamonds change; with a Cost of 50, a balance of 49 blocks the
        // purchase and a balance of 50 allows it.
        if (diamonds >= Item.Cost)
        {
            Diamond.color = Color.white;
            CostText.color = Color.white;
            m_CanBuy = true;
        }
        else
        {
            Diamond.color = Color.white;
            CostText.color = Color.white;
            m_CanBuy = false;
        }
    }
}
