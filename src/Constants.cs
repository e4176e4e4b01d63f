using UnityEngine;

/// <summary>Values shared by the scripts.</summary>
public static class Constants
{
    /// <summary>Camera aspect (width / height) range that the aspect-ratio scalers map from.</summary>
    public static readonly Vector2 MinMaxAspectRatio = new Vector2(0.45f, 0.75f);
}
