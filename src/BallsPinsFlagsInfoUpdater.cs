/*
 * Inspector button that copies, for every child ItemBehaviour, the item's sprite into its icon and
 * its cost as text into its label.
 */
using UnityEngine;
using EasyEditor;

public class BallsPinsFlagsInfoUpdater : MonoBehaviour 
{
    #region Buttons
    [Inspector(group = "Buttons")]
    public void SetImagesAndCost()
    {
        foreach(ItemBehaviour Item in GetComponentsInChildren<ItemBehaviour>())
        {
            Item.Icon.sprite = Item.Item.Sprite;
            Item.CostText.text = Item.Item.Cost.ToString();
        }
    }
    #endregion
}
