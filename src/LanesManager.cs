/*
 * Shows the selected lane in each of three lane groups (current, next and gift game) by switching
 * their child objects on and off. It also passes the lane's dots colour to TrajectoryDesigner.
 * Start restores the saved lane name and colour from DataManager.
 */
using UnityEngine;

public class LanesManager : Singleton<LanesManager>
{
    public Transform CurrGameLanesParent;
    public Transform CurrGameActiveLane;

    public Transform NextGameLanesParent;
    public Transform NextGameActiveLane;

    public Transform GiftGameLanesParent;
    public Transform GiftGameActiveLane;

    private Color m_DotsColor;


    private void Start()
    {
        // An empty saved lane name means none was chosen, so the scene defaults stay. If the saved
        // colour fails to parse, m_DotsColor is left as default(Color).
        if (Singleton<DataManager>.Instance.GetString(eDataTypeString.CurrLanesSelected, string.Empty) != string.Empty)
        {
            ColorUtility.TryParseHtmlString("#" + Singleton<DataManager>.Instance.GetString(eDataTypeString.CurrDotsColor, string.Empty), out m_DotsColor);
            ChooseLane(Singleton<DataManager>.Instance.GetString(eDataTypeString.CurrLanesSelected, string.Empty), m_DotsColor);
        }
    }

    /// <summary>
    /// Searches each group for a child with the given name. A group with no match keeps its
    /// previous active lane, which is switched back on. The three current lanes are switched off
    /// first, so only the chosen ones end up active.
    /// </summary>
    public void ChooseLane(string i_ObjectName, Color i_Color)
    {
        CurrGameActiveLane.gameObject.SetActive(false);

        NextGameActiveLane.gameObject.SetActive(false);

        GiftGameActiveLane.gameObject.SetActive(false);

        for (int i = 0; i < CurrGameLanesParent.childCount; i++)
        {
            if (CurrGameLanesParent.GetChild(i).name == i_ObjectName)
            {
                CurrGameActiveLane = CurrGameLanesParent.GetChild(i);
                break;
            }
        }
        for (int i = 0; i < NextGameLanesParent.childCount; i++)
        {
            if (NextGameLanesParent.GetChild(i).name == i_ObjectName)
            {
                NextGameActiveLane = NextGameLanesParent.GetChild(i);
                break;
            }
        }
        for (int i = 0; i < GiftGameLanesParent.childCount; i++)
        {
            if (GiftGameLanesParent.GetChild(i).name == i_ObjectName)
            {
                GiftGameActiveLane = GiftGameLanesParent.GetChild(i);
                break;
            }
        }
        CurrGameActiveLane.gameObject.SetActive(true);
        NextGameActiveLane.gameObject.SetActive(true);
        GiftGameActiveLane.gameObject.SetActive(true);

        Singleton<TrajectoryDesigner>.Instance.SetDotsColor(i_Color);
    }

    /// <summary>
    /// Works on one group. Each child of i_LaneParent is matched by index against the names of
    /// CurrGameLanesParent's children, so both parents are expected to list lanes in the same
    /// order. Non-matching children are switched off. i_Lane is a value parameter, so the lane
    /// found here is not handed back to the caller.
    /// </summary>
    public void ChooseLane(Transform i_Lane, Transform i_LaneParent, string i_ObjectName, Color i_Color)
    {
        i_Lane.gameObject.SetActive(false);
        for (int i = 0; i < CurrGameLanesParent.childCount; i++)
        {
            if (CurrGameLanesParent.GetChild(i).name == i_ObjectName)
            {
                i_Lane = i_LaneParent.GetChild(i);
            }
            else
            {
                i_LaneParent.GetChild(i).gameObject.SetActive(false);
            }
        }
        i_Lane.gameObject.SetActive(true);
        Singleton<TrajectoryDesigner>.Instance.SetDotsColor(i_Color);
    }
}
