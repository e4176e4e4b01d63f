/*
 * Predicts and plays a ball launch along z with hand-stepped physics. An O key press redraws the
 * predicted path from the current position. A click sets a launch velocity of force over mass;
 * after that, each physics step applies gravity and drag and moves the object only in x and z, so
 * its height stays the same.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

///Draw the ball Path

public class TrajectorySimulation4 : MonoBehaviour
{
    public int MaxPoints = 500;

    public int force = 100;

    int pathIndex;

    Vector3[] pathPoints;
    Rigidbody rb;
    Vector3 Gravity;
    float Mass;
    float Drag;

    public Rigidbody PlayerGhost;

    Vector3 orgpos;

    bool launched = false;

    bool stop = false;

    Vector3 velocity;

    bool clicked = false;

    bool redraw = false;

    void Start()
    {
        orgpos = transform.position;
    }

    /// <summary>
    /// A click or an O key press is read every frame and kept for the next physics step, which
    /// takes it once.
    /// </summary>
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.O))
        {
            redraw = true;
        }
        if (Input.GetMouseButtonDown(0))
        {
            clicked = true;
        }
    }

    void FixedUpdate()
    {
        rb = GetComponent<Rigidbody>();
        Gravity = Physics.gravity;
        // Mass and drag are read again every step, before GetPositions uses them.
        Mass = rb.mass;
        Drag = rb.drag;
        rb.useGravity = true;

        if (redraw)
        {
            redraw = false;
            GetPositions(transform.position, Vector3.forward, 0.01f, new Vector3[300]);
        }

        if (clicked)
        {
            clicked = false;
            // Example: force 100 and mass 2 give 50 units per second along z.
            velocity = Vector3.forward * force / Mass;
            launched = true;
        }

        if (launched)
        {
            velocity += Physics.gravity * Time.fixedDeltaTime;
            velocity *= Mathf.Clamp01(1f - rb.drag * Time.fixedDeltaTime);
            // Gravity changes only the y of the velocity, and y is dropped here. With no drag and
            // a 0.02 step, a speed of 50 along z moves 1 unit per step.
            rb.transform.position +=  new Vector3(velocity.x,0, velocity.z) * Time.fixedDeltaTime;
        }

    }


    List<Vector3> pos = new List<Vector3>();
    /// <summary>
    /// Samples PlayerGhost into the line every 0.15 seconds until its squared speed is 0.1 or less.
    /// </summary>
    System.Collections.IEnumerator Sample() {

        pos.Clear();
        LineRenderer line = gameObject.GetComponent<LineRenderer>();
        line.positionCount = 0;
        while (PlayerGhost.velocity != Vector3.zero && PlayerGhost.velocity.sqrMagnitude > 0.1f)
        {
            Debug.LogError(PlayerGhost.velocity.sqrMagnitude);
            pos.Add(PlayerGhost.position);
            line.positionCount++;
            line.SetPosition(line.positionCount - 1, PlayerGhost.position);
            
            yield return new WaitForSeconds(0.15f);
        }
    }

    public int GetPositions(Vector3 startPos, Vector3 direction, float yFloor, Vector3[] positions)
    {
        LineRenderer line = gameObject.GetComponent<LineRenderer>();
        // The line starts empty and gains a point only when the spacing test below passes.
        line.positionCount = 0;

        float timeDelta = Time.fixedDeltaTime;
        int maxLength = positions.Length;

        int counter = 0;
        Vector3 acceleration = direction * force / Mass;
        Vector3 pos = startPos;

        for (; counter < MaxPoints; counter++)
        {
            acceleration += (Gravity * timeDelta);
            acceleration *= Mathf.Clamp01(1f - Drag * timeDelta);
            pos += acceleration * timeDelta;

            // The first point has no point before it, so it is always added.
            var offsetZ = 1f;
            if (line.positionCount > 0)
            {
                offsetZ = pos.z - line.GetPosition(line.positionCount - 1).z;
                Debug.LogError(offsetZ);

            }

            // A point is added only when z is more than 0.4 past the last point. At 1 unit per
            // step every step adds one; at 0.3 per step every other step does.
            if (offsetZ > 0.4f)
            {
                line.positionCount++;
                line.SetPosition(line.positionCount - 1, new Vector3(pos.x, startPos.y, pos.z));
            }
        }
        // The loop has no early exit, so this is MaxPoints, not the line's point count.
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

            pos += (Vector3.forward * force) * Time.fixedDeltaTime;

        }
    }

}
