/*
 * Turns mouse or touch gestures into the two vectors passed to the bowling ball's PlayBall, in one
 * of two modes chosen by GameManager.InputMode. OnTouchDown and OnTouchUp only set
 * m_TouchDownCounter. Update then runs the chosen mode once per frame while the counter walks 1
 * (first frame), 2, 3 and so on (held), -1 (release) and back to 0 (idle, skipped). Power-and-aim
 * mode uses two separate drags: the first sets ForceVector and the second CurveForceVector, and
 * GameManager's input state decides which one a drag feeds. Draw mode records a path of raycast
 * points and derives both vectors from its shape.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class InputManager : Singleton<InputManager>
{
    [EasyEditor.ReadOnly]
    public bool IsDragging = false;

    [Header("Power And Aim")]
    public bool InvertPower;
    public float m_forceMultiplier;
    public float m_maxForce;
    public bool InvertCurve;
    public float m_curveForceMultiplier;
    public float m_curveMaxForce;

    private Vector3 m_FirstPressPos;
    private Vector3 m_SecondPressPos;


    [HideInInspector]
    public Vector3 ForceVector;
    [HideInInspector]
    public Vector3 CurveForceVector;

    public float DistanceToCountAsInputDrag = 0.5f;
    public float m_MinForce = 25f;
    public bool DrawInputLinesPath = true;
    [Header("Draw")]
    public float DistanceToAnotherDrawPosition;
    public float m_drawForceMultiplier = 1;
    public float m_drawCurveMultiplier = 1;

    /// <summary>
    /// GameManager's input state captured on the first frame of a press. The whole gesture, its
    /// release included, is handled by this value and not by later changes to the state.
    /// </summary>
    private GameInputState m_CurrentState;

    private Vector3 m_CurveSum;

    private RaycastHit m_RaycastHit;

    [HideInInspector]
    public List<Vector3> m_DrawPositions = new List<Vector3>();
    /// <summary>
    /// Signed turn, in degrees about the up axis, between each pair of consecutive path segments.
    /// Entry k belongs to path point k+2.
    /// </summary>
    [HideInInspector]
    public List<float> m_Angles = new List<float>();
    /// <summary>
    /// Signed angle, in degrees about the up axis, between the path's first segment and each later
    /// segment. UpdateForceAndRotation sums these into the curve.
    /// </summary>
    [HideInInspector]
    public List<float> m_Angles2 = new List<float>();

    /// <summary>
    /// Cleared when a drawn path turns more than 90 degrees and the ball is launched mid-drag.
    /// While it is false, later frames of the same press are ignored and the release does not
    /// launch again.
    /// </summary>
    private bool m_CanDraw = true;

    [EasyEditor.ReadOnly]
    public int m_TouchDownCounter;
    
    public Action<GameInputState> OnInputStateChanged;

    /// <summary>
    /// Clears both vectors and puts GameManager back into WaitingInput, so the next press starts a
    /// new power drag.
    /// </summary>
    public void Init()
    {
        ResetInput();
        Singleton<GameManager>.Instance.CurrentInputState = GameInputState.WaitingInput;
    }

    public void ResetInput()
    {
        ForceVector = CurveForceVector = Vector3.zero;
    }

    public void OnTouchDown()
    {
        m_TouchDownCounter = 1;
    }

    public void OnTouchUp()
    {
        // This runs before the counter becomes -1, because the release branch clears IsDragging.
        // The tutorial advances on a real drag, or on any release once past stage 1.
        if (IsDragging || (Singleton<GUIManager>.Instance.TutorialManager.TutorialStage > 1))
        {
            Singleton<GUIManager>.Instance.TutorialManager.MoveToNextTutorialStage();
        }
        m_TouchDownCounter = -1;
        // Handles the release in this same call instead of waiting for the next frame's Update.
        Update();
    }

    public void Update()
    {
        // A zero counter means no press is active, so nothing runs between gestures.
        if ((Singleton<GameManager>.Instance == null) || (m_TouchDownCounter == 0))
            return;

        switch (Singleton<GameManager>.Instance.InputMode)
        {
            case InputMode.PowerAndAim:
                PowerAndAimInput();
                break;

            case InputMode.Draw:
                DrawInput();
                break;
        }
    }





    private void PowerAndAimInput()
    {
        // First frame: record the starting ground point. A press made while waiting for input
        // moves GameManager into InputPhase, so the next press is treated as the curve drag. The
        // listener receives the state captured before that change.
        if (m_TouchDownCounter == 1)
        {
            Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out m_RaycastHit, 10000, int.MinValue);
            m_FirstPressPos = m_RaycastHit.point;
            m_CurrentState = Singleton<GameManager>.Instance.CurrentInputState;
            if (Singleton<GameManager>.Instance.CurrentInputState == GameInputState.WaitingInput)
                Singleton<GameManager>.Instance.CurrentInputState = GameInputState.InputPhase;
            OnInputStateChanged.InvokeSafe(m_CurrentState);
        }
        else if (m_TouchDownCounter > 1)
        {
            Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out m_RaycastHit, 10000, int.MinValue);
            m_SecondPressPos = m_RaycastHit.point;

            // Once the pointer moves past DistanceToCountAsInputDrag, the gesture counts as a drag
            // until release.
            if ((m_SecondPressPos - m_FirstPressPos).magnitude > DistanceToCountAsInputDrag)
                IsDragging = true;

            if (m_CurrentState == GameInputState.WaitingInput)
            {
                // Direction is flattened onto the ground plane and, unless InvertPower is set,
                // points opposite the drag. Size is the full 3D drag length times
                // m_forceMultiplier times 2, clamped to [m_MinForce, m_maxForce]. For example, a
                // 3-unit drag with a multiplier of 10 gives 60 before the clamp.
                ForceVector = (m_SecondPressPos - m_FirstPressPos) * (InvertPower ? 1 : -1);
                ForceVector = new Vector3(ForceVector.x, 0, ForceVector.z).normalized * Mathf.Clamp((m_SecondPressPos - m_FirstPressPos).magnitude * m_forceMultiplier * 2, m_MinForce, m_maxForce);
            }
            else if (m_CurrentState == GameInputState.InputPhase)
            {
                // The curve drag uses the drag direction itself unless InvertCurve is set. Its
                // clamp starts at 0, so a tiny drag gives almost no curve.
                CurveForceVector = (m_SecondPressPos - m_FirstPressPos) * (InvertCurve ? -1 : 1);
                CurveForceVector = new Vector3(CurveForceVector.x, 0, CurveForceVector.z).normalized * Mathf.Clamp((m_SecondPressPos - m_FirstPressPos).magnitude * m_curveForceMultiplier * 2, 0, m_curveMaxForce);

            }
        }
        else if (m_TouchDownCounter == -1)
        {
            // Releasing the second (curve) drag launches the ball with both stored vectors.
            // Releasing the first drag without passing the drag threshold restores WaitingInput,
            // so a plain tap does not use up the power step.
            if (m_CurrentState == GameInputState.InputPhase)
            {
                Singleton<GameManager>.Instance.CurrentInputState = GameInputState.Playing;
                Singleton<GameManager>.Instance.CurrentGame.BowlingBall.PlayBall(ForceVector, CurveForceVector);
            }
            else if ((m_CurrentState == GameInputState.WaitingInput) && (IsDragging == false))
                Singleton<GameManager>.Instance.CurrentInputState = GameInputState.WaitingInput;

            IsDragging = false;
        }
        // Advances held frames and turns -1 into 0, which ends the gesture.
        m_TouchDownCounter++;
    }
    


    private void DrawInput()
    {
        // Path lines come from Debug.DrawLine, which draws in the editor's Scene view.
        if (DrawInputLinesPath)
        {
            DrawInputLine();
        }


        // Release frame: launch only if the path did not already launch mid-drag, then re-enable
        // drawing for the next press and return the counter to 0.
        if (m_TouchDownCounter == -1)
        {
            if (m_CanDraw)
                DrawInputPlayBall();
            m_CanDraw = true;
            m_TouchDownCounter++;
        }
        else if (m_CanDraw)
        {
    
          

            if (m_TouchDownCounter == 1)
            {
                // A new press discards the previous path and its angles.
                m_DrawPositions.Clear();
                m_Angles.Clear();
                m_Angles2.Clear();




                Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out m_RaycastHit, 10000, int.MinValue);
                m_FirstPressPos = m_RaycastHit.point;
                m_DrawPositions.Add(m_FirstPressPos);
            }
            else if (m_TouchDownCounter > 1)
            {
                Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out m_RaycastHit, 10000, int.MinValue);
                m_SecondPressPos = m_RaycastHit.point;
                // A point is kept only if it is farther than DistanceToAnotherDrawPosition from
                // the last kept point, so every segment is longer than that distance.
                if (Vector3.Distance(m_DrawPositions[m_DrawPositions.Count - 1], m_SecondPressPos) > DistanceToAnotherDrawPosition)
                {
                    m_DrawPositions.Add(m_SecondPressPos);
                    // Angles need three points. m_Angles gets the turn at the newest point, and
                    // m_Angles2 gets the angle between the first segment and the newest one.
                    if (m_DrawPositions.Count > 2)
                    {
                        m_Angles.Add(Vector3.SignedAngle(m_DrawPositions[m_DrawPositions.Count - 2] - m_DrawPositions[m_DrawPositions.Count - 3],
                                                              m_DrawPositions[m_DrawPositions.Count - 1] - m_DrawPositions[m_DrawPositions.Count - 2],
                                                              Vector3.up));
                        m_Angles2.Add(Vector3.SignedAngle(m_DrawPositions[1] - m_DrawPositions[0],
                                                              m_DrawPositions[m_DrawPositions.Count - 1] - m_DrawPositions[m_DrawPositions.Count - 2],
                                                              Vector3.up));

                        // A turn sharper than 90 degrees either way ends the path. The offending
                        // point and its two angles are dropped, the ball is launched from what
                        // remains, and drawing stops until release. For example, a path heading
                        // along +z that doubles back toward -z turns about 180 degrees and
                        // triggers this.
                        if (Mathf.Abs(m_Angles[m_Angles.Count - 1]) > 90)
                        {
                            m_DrawPositions.RemoveAt(m_DrawPositions.Count - 1);


                            m_Angles.RemoveAt(m_Angles.Count - 1);


                            m_Angles2.RemoveAt(m_Angles2.Count - 1);


                            DrawInputPlayBall();



                            m_CanDraw = false;
                        }
                    }
                }
            }

            m_TouchDownCounter++;

            // Recomputed every frame while drawing, so the vectors follow the path as it grows.
            UpdateForceAndRotation();
        }
        
    }

    private void DrawInputLine()
    {
        for (int i = 0;i< m_DrawPositions.Count - 1; i++)
        {
            Debug.DrawLine(m_DrawPositions[i], m_DrawPositions[i + 1]);
        }
    }


    private void DrawInputPlayBall()
    {
        // Brings both vectors up to date with the final path before launching.
        UpdateForceAndRotation();

        Singleton<GameManager>.Instance.CurrentGame.BowlingBall.PlayBall(ForceVector, CurveForceVector);
    }

    private void UpdateForceAndRotation()
    {
        // With fewer than two points there is no direction, so both vectors keep their previous
        // values.
        if (m_DrawPositions.Count < 2)
        {
            return;
        }

        // Starts as the unit direction of the first segment. Each added term points along
        // ForceVector itself, so the direction never changes and only the length grows, by every
        // segment except the last. For example, points at z = 0, 2, 5, 6 give 1 + 2 + 3 = 6. That
        // length is then scaled by m_drawForceMultiplier and clamped to [m_MinForce, m_maxForce].
        ForceVector = (m_DrawPositions[1] - m_DrawPositions[0]).normalized;
        for (int i = 0; i < m_DrawPositions.Count - 2; i++)
        {
            ForceVector += ForceVector.normalized * (m_DrawPositions[i + 1] - m_DrawPositions[i]).magnitude;
        }
        ForceVector = ForceVector.normalized * Mathf.Clamp(ForceVector.magnitude * m_drawForceMultiplier, m_MinForce, m_maxForce);

        // With no m_Angles2 entries (fewer than three points), CurveForceVector keeps its previous
        // value.
        if (m_Angles2.Count == 0)
        {
            return;
        }

        // The curve starts as a unit vector perpendicular to the force, rotated 90 degrees about
        // the up axis. Each m_Angles2 entry adds that many units along it, so the sum is the
        // perpendicular times (1 + the sum of the angles). Entries 10 and 20 give 31, while -5 and
        // -10 give -14, which flips the curve to the other side with size 14. The result is scaled
        // by m_drawCurveMultiplier and clamped to [0, m_curveMaxForce].
        CurveForceVector = m_CurveSum = (Quaternion.AngleAxis(90f, Vector3.up) * ForceVector).normalized;
        for (int i = 0; i < m_Angles2.Count; i++)
        {
            m_CurveSum += CurveForceVector.normalized * m_Angles2[i];
        }
        CurveForceVector = m_CurveSum.normalized * Mathf.Clamp(m_CurveSum.magnitude * m_drawCurveMultiplier, 0, m_curveMaxForce);
    }
}
