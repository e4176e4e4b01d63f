using UnityEngine;

/// <summary>
/// One lane (GameA, GameB or GiftGame): its ball, pins, diamonds and obstacles, laid out by
/// LevelManager and set up for a round by Init.
/// </summary>
public class Game : MonoBehaviour
{
    public BowlingBall BowlingBall;
    /// <summary>Null on the gift lane, which has no pins.</summary>
    public PinPool PinPool;
    public int PinsNumberToHit;

    /// <summary>Diamonds worth 1.</summary>
    public Diamond[] Diamonds1 = new Diamond[0];
    /// <summary>Diamonds worth 2.</summary>
    public Diamond[] Diamonds2 = new Diamond[0];

    public GameObject Obstacle;
    public GameObject MovingObstacle;
    public GameObject HalfCircle;
    public GameObject RotatingWall;

    private void Awake()
    {
        setDiamondValues();
    }

    private void setDiamondValues()
    {
        foreach (Diamond diamond in Diamonds1)
        {
            diamond.Value = 1;
        }

        foreach (Diamond diamond in Diamonds2)
        {
            diamond.Value = 2;
        }
    }

    public void SetDiamondRotation(bool i_IsRotating)
    {
        foreach (Diamond diamond in Diamonds1)
        {
            diamond.IsRotating = i_IsRotating;
        }

        foreach (Diamond diamond in Diamonds2)
        {
            diamond.IsRotating = i_IsRotating;
        }
    }

    /// <summary>The saved ball, on its start spot.</summary>
    public void SetBall()
    {
        string savedBall = Singleton<DataManager>.Instance.GetString(eDataTypeString.CurrBallSelected, string.Empty);
        if (savedBall != string.Empty)
        {
            BowlingBall.ChooseBall(savedBall);
        }

        BowlingBall.ResetBall();
    }

    /// <summary>
    /// Sets the lane up for a shot: the ball back on its start (tagged, kinematic until played),
    /// the aim preview on. Pins already down and diamonds collected stay so, except on the gift
    /// lane (no pin pool, no level laid out), whose collected diamonds are shown again.
    /// </summary>
    public void Init()
    {
        SetBall();
        setDiamondValues();

        foreach (Diamond diamond in Diamonds1)
        {
            if (diamond.IsCollected && PinPool == null)
            {
                diamond.Show();
            }
        }

        foreach (Diamond diamond in Diamonds2)
        {
            if (diamond.IsCollected && PinPool == null)
            {
                diamond.Show();
            }
        }

        if (Singleton<TrajectoryDesigner>.Instance != null)
        {
            Singleton<TrajectoryDesigner>.Instance.IsEnabled = true;
        }
    }
}
