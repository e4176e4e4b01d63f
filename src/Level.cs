using UnityEngine;

/// <summary>
/// One lane layout: pin spots, diamond spots and the obstacles' places (null: that obstacle is not
/// used), all local to the level as the lane's objects are local to their Game.
/// </summary>
public class Level : MonoBehaviour
{
    public LevelPin[] PinsTransformPositions = new LevelPin[0];
    public Transform[] Diamond1 = new Transform[0];
    public Transform[] Diamond2 = new Transform[0];

    public Transform ObstaclePosition;
    public Transform MovingObstaclePosition;
    public Transform HalfCirclePosition;
    public Transform RotatingWallPosition;
}
