/*
 * Holds the chosen avatar sprite as a shared asset. It saves the sprite's name through DataManager
 * and notifies listeners through OnImageChanged.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObjects/Create AvatarImage")]
public class AvatarImage : ScriptableObject
{
    [EasyEditor.ReadOnly]
    public Sprite Sprite;

    public System.Action OnImageChanged;


    public void SetSprite(Sprite i_Sprite)
    {
        Sprite = i_Sprite;

        // Only the sprite's name is stored, and AvatarList.OnSceneLoaded matches it back to a
        // sprite.
        DataManager.Instance.SaveString(eDataTypeString.AvatarName, Sprite.name);

        OnImageChanged.InvokeSafe();
    }

    public Sprite GetImage()
    {
        return Sprite;
    }

    public Sprite GetSprite()
    {
        Sprite l_Sprite = null;

        if (Sprite != null)
            l_Sprite = Sprite;
        
        return l_Sprite;
    }
}
