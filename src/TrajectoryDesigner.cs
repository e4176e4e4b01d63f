using UnityEngine;

/// <summary>
/// The aim preview: while enabled and the player aims, lays the dots along the path the current
/// ball will take for InputManager's ForceVector and CurveForceVector, stepping the ball's motion
/// as the physics does.
/// </summary>
public class TrajectoryDesigner : Singleton<TrajectoryDesigner>
{
    public bool IsEnabled = true;

    /// <summary>The preview's dots, in path order (set by the scene).</summary>
    public Transform[] Dots = new Transform[0];
    /// <summary>Path length between two dots.</summary>
    public float DotSpacing = 0.6f;
    /// <summary>Physics steps simulated at most.</summary>
    public int MaxSteps = 500;

    [Header("Tutorial")]
    public Transform DotsTutorialParentStage1;
    public Transform DotsTutorialParentStage2;

    private void LateUpdate()
    {
        GameManager gameManager = Singleton<GameManager>.Instance;
        InputManager inputManager = Singleton<InputManager>.Instance;
        int placed = 0;
        if (IsEnabled && gameManager != null && inputManager != null && inputManager.ForceVector.sqrMagnitude > 0f
            && (gameManager.CurrentInputState == GameInputState.WaitingInput || gameManager.CurrentInputState == GameInputState.InputPhase))
        {
            placed = layDots(gameManager.CurrentGame.BowlingBall, inputManager.ForceVector, inputManager.CurveForceVector);
        }

        for (int i = placed; i < Dots.Length; i++)
        {
            setDotActive(Dots[i], false);
        }
    }

    /// <summary>
    /// Steps the roll as BowlingBall.PlayBall and the physics make it: speed = force / mass at
    /// launch, then each fixed step v += (curve / mass + gravity) * dt, v *= Clamp01(1 - drag * dt),
    /// position += v * dt, with the lane floor holding the ball at its height (the contact stops
    /// its downward speed). A dot goes every DotSpacing of path until the roll would end. Returns
    /// the number of dots laid.
    /// </summary>
    private int layDots(BowlingBall i_Ball, Vector3 i_Force, Vector3 i_CurveForce)
    {
        Rigidbody body = i_Ball.Rigidbody;
        Transform lane = i_Ball.transform.parent;
        float step = Time.fixedDeltaTime;
        Vector3 position = i_Ball.transform.position;
        Vector3 velocity = i_Force / body.mass;
        float travelled = 0f;
        int placed = 0;

        for (int i = 1; i <= MaxSteps && placed < Dots.Length; i++)
        {
            velocity += (i_CurveForce / body.mass + Physics.gravity) * step;
            velocity.y = 0f;
            velocity *= Mathf.Clamp01(1f - body.drag * step);
            position += velocity * step;
            travelled += velocity.magnitude * step;

            while (placed < Dots.Length && travelled >= (placed + 1) * DotSpacing)
            {
                // Back along this step to the exact path length of the dot.
                Vector3 onPath = position - velocity.normalized * (travelled - (placed + 1) * DotSpacing);
                Transform dot = Dots[placed];
                dot.position = new Vector3(onPath.x, dot.position.y, onPath.z);
                setDotActive(dot, true);
                placed++;
            }

            Vector3 lanePosition = lane != null ? lane.InverseTransformPoint(position) : position;
            if (i_Ball.IsRollOver(lanePosition, velocity.magnitude, i * step))
            {
                break;
            }
        }

        return placed;
    }

    private static void setDotActive(Transform i_Dot, bool i_IsActive)
    {
        if (i_Dot.gameObject.activeSelf != i_IsActive)
        {
            i_Dot.gameObject.SetActive(i_IsActive);
        }
    }

    /// <summary>Colours every dot (preview and tutorial), keeping each one's alpha.</summary>
    public void SetDotsColor(Color i_Color)
    {
        foreach (Transform dot in Dots)
        {
            setColor(dot, i_Color);
        }

        setColor(DotsTutorialParentStage1, i_Color);
        setColor(DotsTutorialParentStage2, i_Color);
    }

    private static void setColor(Transform i_Root, Color i_Color)
    {
        if (i_Root == null)
        {
            return;
        }

        foreach (MeshRenderer meshRenderer in i_Root.GetComponentsInChildren<MeshRenderer>(true))
        {
            meshRenderer.material.color = new Color(i_Color.r, i_Color.g, i_Color.b, meshRenderer.material.color.a);
        }
    }
}
