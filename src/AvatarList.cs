/*
 * Holds the pool of avatar sprites and can pick one at random. When a scene loads, it restores the
 * saved avatar by name into the shared AvatarImage asset.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObjects/Create AvatarList")]
public class AvatarList : ScriptableObject
{
    public Sprite[] AvatarImages;
    public AvatarImage AvatarImageCurrent;


    public Sprite GetRandomAvatar()
    {
        Sprite l_Avatar = null;

        if (AvatarImages != null && AvatarImages.Length > 0)
        {
            // With int arguments Random.Range excludes the upper bound, so index runs from 0 to
            // Length - 1.
            int index = Random.Range(0, AvatarImages.Length);
            l_Avatar =  AvatarImages[index];
        }

        return l_Avatar;
    }

    public Sprite GetSpriteByAvatarName(string i_Name)
    {
        // Array.Find returns null when no sprite in the array has that name.
        return System.Array.Find(AvatarImages, avatar => avatar.name == i_Name);
    }

    public void OnSceneLoaded()
    {
        string l_AvatarName = DataManager.Instance.GetString(eDataTypeString.AvatarName, string.Empty);
        Sprite l_AvatarSpriteSelect = GetSpriteByAvatarName(l_AvatarName);

        if (l_AvatarSpriteSelect != null)
        {
            Debug.LogErrorFormat("Loading sprite: {0}", l_AvatarSpriteSelect);
            // The field is set directly instead of through SetSprite, so the name that was just
            // read is not saved again.
            AvatarImageCurrent.Sprite = l_AvatarSpriteSelect;
            AvatarImageCurrent.OnImageChanged.InvokeSafe();
        }
    }
}
