/*
 * Draws a ball's path by recording a ghost rigidbody. At start the ghost is launched forward, and
 * its position is appended to a line every 0.15 seconds until it nearly stops. A click launches
 * this object's own rigidbody at the same velocity. GetPositions and DrawTraject compute paths by
 * hand instead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

///Draw the ball Path

public class TrajectorySimulation3 : MonoBehaviour
{
    public int MaxPoints = 500;

    public int force = 100;

    int pathIndex;

    Vector3[] pathPoints;
    Rigidbody rb;
    Vector3 Gravity;
    float Mass;
    float Drag;

    Vector3 orgpos;

    bool stop = false;

    Vector3 velocity;

    public Rigidbody PlayerGhost;

    bool clicked = false;

    private void Start()
    {
        orgpos = transform.position;
        // Speed is force times the fixed step, so 100 × 0.02 gives 2 units per second along z.
        PlayerGhost.velocity = Vector3.forward * force * Time.fixedDeltaTime;
        StartCoroutine(Sample());
    }

    /// <summary>
    /// A click is read every frame and kept for the next physics step, which takes it once.
    /// </summary>
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            clicked = true;
        }
    }

    void FixedUpdate()
    {
        // The rigidbody values are read again every physics step, so GetPositions sees the current
        // mass and drag.
        rb = GetComponent<Rigidbody>();
        Gravity = Physics.gravity;
        Mass = rb.mass;
        Drag = rb.drag;
        rb.useGravity = true;
        
        if (clicked)
        {
            clicked = false;
            rb.velocity = Vector3.forward * force * Time.fixedDeltaTime;
        }
    }

    List<Vector3> pos = new List<Vector3>();
    System.Collections.IEnumerator Sample() {

        pos.Clear();
        LineRenderer line = gameObject.GetComponent<LineRenderer>();
        line.positionCount = 0;
        // Recording stops once the squared speed is 0.1 or less, which means a speed under about
        // 0.32.
        while (PlayerGhost.velocity != Vector3.zero && PlayerGhost.velocity.sqrMagnitude > 0.1f)
        {
            Debug.LogError(PlayerGhost.velocity.sqrMagnitude);
            pos.Add(PlayerGhost.position);
            // The line grows by one point per sample and ends at the newest position.
            line.positionCount++;
            line.SetPosition(line.positionCount - 1, PlayerGhost.position);
            
            yield return new WaitForSeconds(0.15f);
        }
    }


    /// <summary>
    /// Steps up to MaxPoints fixed time steps and stops below yFloor. Returns the step count, which
    /// is the line's point count. Needs a non-zero Mass.
    /// </summary>
    public int GetPositions(Vector3 startPos, Vector3 direction, float yFloor, Vector3[] positions)
    {
        LineRenderer line = gameObject.GetComponent<LineRenderer>();
        line.positionCount = MaxPoints;

        float timeDelta = Time.fixedDeltaTime;
        int maxLength = positions.Length;

        int counter = 0;
        Vector3 acceleration = direction * force / Mass;
        Vector3 pos = startPos;

        int validPositionCount = 0;

        for (; counter < MaxPoints; counter++)
        {
            acceleration += (Gravity * timeDelta);
            // Drag scales velocity by 1 - drag × step, clamped to 0..1; drag 0.5 with a 0.02 step
            // keeps 99%.
            acceleration *= Mathf.Clamp01(1f - Drag * timeDelta);
            pos += acceleration * timeDelta;

            if (pos.y < yFloor)
            {
                break;
            }

            // Points keep the start height, so the line is drawn flat at the launch level.
            line.SetPosition(counter, new Vector3(pos.x, startPos.y, pos.z));
            // positions must have room for each step that runs.
            positions[counter] = pos;
            validPositionCount++;
        }
        line.positionCount = counter;
        return counter;
    }

    void DrawTraject(Vector3 i_StartPos, Vector3 i_StartVelocity)
    {
        LineRenderer line = gameObject.GetComponent<LineRenderer>();
        line.positionCount = MaxPoints;

        Vector3 pos = i_StartPos;
        Vector3 velocity = i_StartVelocity;
        Vector3 gravity = Physics.gravity;

        for (int i = 0; i < line.positionCount; i++)
        {
            line.SetPosition(i, pos);

            velocity += gravity * Time.fixedDeltaTime;

            // Each point moves force × fixed step along z, for example 2 units for 100 and 0.02.
            pos += (Vector3.forward * force) * Time.fixedDeltaTime;

        }
    }

}
