using UnityEngine;
using UnityEngine.UI;

///Draw the ball Path

public class TrajectorySimulation2 : MonoBehaviour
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

    bool clicked = false;

    /// <summary>
    /// Keeps the starting position so the hand-driven flight can hold the ball at its starting
    /// height.
    /// </summary>
    void Start()
    {
        orgpos = transform.position;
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

    /// <summary>
    /// Mass and drag are read from the Rigidbody every physics step. Until the first click the
    /// preview is redrawn every step; after it, the ball is moved by hand.
    /// </summary>
    void FixedUpdate()
    {
        rb = GetComponent<Rigidbody>();
        Gravity = Physics.gravity;
        Mass = rb.mass;
        Drag = rb.drag;
        rb.useGravity = true;

        if (clicked)
        {
            clicked = false;
            stop = true;
            
            // Launch speed is force divided by mass. For example, force 100 and mass 2 give 50
            // units per second along z. Only the hand-driven step below moves the ball.
            velocity = Vector3.forward * force / Mass;
        }

        if (!stop)
        {
            GetPositions(transform.position, Vector3.forward, 0.15f, new Vector3[300]);   
        }
        else
        {

            Debug.LogError("S");
            // Uses the same gravity and drag step as GetPositions, so the ball follows the drawn
            // line. With drag 0.5 and a step of 0.02 the speed is scaled by 0.99 per step.
            velocity += Physics.gravity * Time.fixedDeltaTime;
            velocity *= Mathf.Clamp01(1f - rb.drag * Time.fixedDeltaTime);
            // Height is rebuilt from the starting height each step rather than added up, so the
            // ball stays near its starting plane.
            transform.position = new Vector3(transform.position.x, orgpos.y, transform.position.z) + velocity * Time.fixedDeltaTime;
        }
        
    }

    /// <summary>
    /// Steps up to MaxPoints fixed time steps and stops once the height drops below yFloor. Returns
    /// how many steps ran, and the line keeps that many points. Mass must be read first and must
    /// not be zero. The acceleration variable holds velocity.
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
            acceleration *= Mathf.Clamp01(1f - Drag * timeDelta);
            pos += acceleration * timeDelta;

            if (pos.y < yFloor)
            {
                break;
            }

            // The line is flattened to the start height, while positions keeps the real heights.
            line.SetPosition(counter, new Vector3(pos.x, startPos.y, pos.z));
            positions[counter] = pos;
            validPositionCount++;
        }
        line.positionCount = counter;
        return counter;
    }


    /// <summary>
    /// Lays MaxPoints points straight forward, each force * fixedDeltaTime apart. With 100 and 0.02
    /// that is 2 units.
    /// </summary>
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
