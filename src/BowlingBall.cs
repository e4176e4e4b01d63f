using UnityEngine;

/// <summary>
/// The lane's ball. PlayBall launches it by the force (an impulse: speed = force / mass) and the
/// curve pushes it sideways every physics step while it rolls. The roll ends off the lane (fallen
/// below its spot, or MaxDistance away from it), when it stops, or after MaxRollSeconds; then,
/// unless the level was completed, the game is over. Its skins are its children.
/// </summary>
public class BowlingBall : MonoBehaviour
{
    [Header("End of a roll")]
    /// <summary>Farthest distance along the lane floor from the start spot.</summary>
    public float MaxDistance = 30f;
    /// <summary>Depth below the start spot that counts as fallen off the lane.</summary>
    public float FallDepth = 1f;
    /// <summary>Speed below which the ball counts as stopped (after MinRollSeconds).</summary>
    public float MinSpeed = 0.2f;
    public float MinRollSeconds = 0.5f;
    public float MaxRollSeconds = 15f;
    /// <summary>Seconds between the end of a roll and the game over, so falling pins still count.</summary>
    public float GameOverDelay = 0.5f;

    private Rigidbody m_Rigidbody;
    private Vector3 m_StartPosition;
    private Quaternion m_StartRotation;
    private bool m_IsInitialized;

    private Vector3 m_CurveForce;
    private bool m_IsPlayed;
    private bool m_IsRolling;
    private float m_RollTime;
    private float m_GameOverTimer = -1f;

    /// <summary>The ball's body (its mass and drag shape the path).</summary>
    public Rigidbody Rigidbody
    {
        get
        {
            init();
            return m_Rigidbody;
        }
    }

    /// <summary>The start spot in the lane's space.</summary>
    public Vector3 StartPosition
    {
        get
        {
            init();
            return m_StartPosition;
        }
    }

    private void Awake()
    {
        init();
    }

    /// <summary>Keeps the start spot, where the scene put the ball (also before its Awake).</summary>
    private void init()
    {
        if (m_IsInitialized)
        {
            return;
        }

        m_IsInitialized = true;
        m_Rigidbody = GetComponent<Rigidbody>();
        m_StartPosition = transform.localPosition;
        m_StartRotation = transform.localRotation;
    }

    /// <summary>Back on its start spot, tagged as the ball in play, kinematic until played.</summary>
    public void ResetBall()
    {
        init();
        transform.localPosition = m_StartPosition;
        transform.localRotation = m_StartRotation;
        tag = Tags.Ball;
        m_CurveForce = Vector3.zero;
        m_IsPlayed = false;
        SetIsKinematic(true);
    }

    /// <summary>
    /// Launches the ball once per lane set-up; a zero force, or input paused or on the start
    /// screen, plays nothing.
    /// </summary>
    public void PlayBall(Vector3 i_Force, Vector3 i_CurveForce)
    {
        GameManager gameManager = Singleton<GameManager>.Instance;
        if (m_IsPlayed || i_Force.sqrMagnitude < 1e-6f
            || gameManager.CurrentInputState == GameInputState.Paused || gameManager.CurrentInputState == GameInputState.StartScreen)
        {
            return;
        }

        init();
        m_IsPlayed = true;
        gameManager.IsLevelCompleted = false;
        gameManager.CurrentInputState = GameInputState.Playing;
        if (Singleton<TrajectoryDesigner>.Instance != null)
        {
            Singleton<TrajectoryDesigner>.Instance.IsEnabled = false;
        }

        m_CurveForce = i_CurveForce;
        SetIsKinematic(false);
        m_Rigidbody.AddForce(i_Force, ForceMode.Impulse);
        m_IsRolling = true;
    }

    /// <summary>Kinematic: held still, and any roll in progress is over without a game over.</summary>
    public void SetIsKinematic(bool i_IsKinematic)
    {
        init();
        if (i_IsKinematic)
        {
            m_IsRolling = false;
            m_GameOverTimer = -1f;
            m_RollTime = 0f;
            m_Rigidbody.velocity = Vector3.zero;
        }

        m_Rigidbody.isKinematic = i_IsKinematic;
    }

    /// <summary>Shows the skin of that name.</summary>
    public void ChooseBall(string i_ObjectName)
    {
        transform.ShowOnlyChild(i_ObjectName);
    }

    /// <summary>Whether a roll is over at this place (lane space), speed and time.</summary>
    public bool IsRollOver(Vector3 i_LocalPosition, float i_Speed, float i_RollTime)
    {
        Vector3 offset = i_LocalPosition - StartPosition;
        float distance = new Vector3(offset.x, 0f, offset.z).magnitude;
        return offset.y < -FallDepth || distance > MaxDistance || i_RollTime > MaxRollSeconds
               || (i_RollTime > MinRollSeconds && i_Speed < MinSpeed);
    }

    private void FixedUpdate()
    {
        if (m_IsRolling)
        {
            m_RollTime += Time.fixedDeltaTime;
            m_Rigidbody.AddForce(m_CurveForce, ForceMode.Force);
            if (IsRollOver(transform.localPosition, m_Rigidbody.velocity.magnitude, m_RollTime))
            {
                m_IsRolling = false;
                m_GameOverTimer = GameOverDelay;
            }
        }
        else if (m_GameOverTimer >= 0f)
        {
            m_GameOverTimer -= Time.fixedDeltaTime;
            if (m_GameOverTimer < 0f)
            {
                endRoll();
            }
        }
    }

    private void endRoll()
    {
        SetIsKinematic(true);
        GameManager gameManager = Singleton<GameManager>.Instance;
        if (!gameManager.IsLevelCompleted)
        {
            gameManager.GameOver();
        }
    }
}
