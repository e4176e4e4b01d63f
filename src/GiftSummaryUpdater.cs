/*
 * When enabled, marks the gift as collected and shows the diamond count. Closing offers another
 * gift screen while a video is available, at most twice per component, and otherwise restarts the
 * game.
 */
using UnityEngine;
using UnityEngine.UI;

public class GiftSummaryUpdater : MonoBehaviour 
{
    public Text DiamondsValue;

    /// <summary>
    /// Not reset on enable, so the two extra offers cover the component's whole lifetime.
    /// </summary>
    private int m_OneMoreGiftCounter = 0;
    private void OnEnable()
    {
        Singleton<DataManager>.Instance.WasGiftCollected = true;
        DiamondsValue.text = string.Format("{0}", Singleton<DataManager>.Instance.CurrentDiamonds);
    }

    public void CloseScreen()
    {
        if(Singleton<AdsManager>.Instance.IsVideoAvailable() && m_OneMoreGiftCounter < 2)
        {
            m_OneMoreGiftCounter++;
            Singleton<GUIManager>.Instance.ShowScreen(Singleton<GUIManager>.Instance.Screens.GiftOneMore, false);
        }
        else
        {
            Singleton<GameManager>.Instance.RestartGame();
        }
    }
}
