/// <summary>
/// One leaderboard row: rank, id, display name and best strike count, with per-platform ids
/// defaulting to "None". ToString prints every field except Id.
/// </summary>
public class LeaderBoardItem
{
    public int    RankPosition;
    public string Id;
    public string DisplayName;
    public int    BestStrikes;
    public string FacebookId    ="None";
    public string GameCenterId  = "None";
    public string GooglePlayId  = "None";


    public override string ToString()
    {

        return string.Format("DisplayName: {0} RankPosition: {1} BestStrikes: {2} FacebookId: {3} GameCenter: {4} GooglePlay: {5}", DisplayName, RankPosition, BestStrikes, FacebookId, GameCenterId, GooglePlayId);
    }
}
