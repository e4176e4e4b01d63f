/*
 * Describes a purchasable item asset: its sprite, cost, object name and trajectory colour.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObjects/Create Item")]
public class Item : ScriptableObject
{
    public Sprite Sprite;
    public int Cost;
    public string ObjectName;
    [Tooltip("Only used on Lanes to make sure the Dots are visible")]
    public Color TrajectoryColor;
}
