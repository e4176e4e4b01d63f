/// <summary>Tag names the scripts set and compare.</summary>
public static class Tags
{
    public const string Untagged = "Untagged";
    public const string StrikesValueText = "StrikesValueText";

    /// <summary>The ball in play; pins and diamonds react only to it.</summary>
    public const string Ball = "Ball";
}
