using UnityEngine;

/// <summary>
/// A pool pin. Knocked by the ball in play or by a knocked pin, it counts once: it tips over
/// towards the push and falls free. A moving pin goes to and fro between its spot and DestVector; a
/// rotating pin turns about DestVector on RotateAxis (positions local to the pool).
/// </summary>
public class Pin : MonoBehaviour
{
    [EasyEditor.ReadOnly] public bool IsDown;

    public bool Move;
    public bool Rotate;
    public Vector3 DestVector;
    public Vector3 RotateAxis = Vector3.up;

    /// <summary>Units per second of a moving pin.</summary>
    public float MoveSpeed = 1f;
    /// <summary>Degrees per second of a rotating pin.</summary>
    public float RotateSpeed = 60f;

    private const float k_MinKnockSpeed = 1f;

    private Rigidbody m_Rigidbody;
    private bool m_IsKinematicAtStart;
    private Quaternion m_StartRotation;
    private Vector3 m_StartPosition;
    private bool m_IsInitialized;

    private bool m_HasSpot;
    private Vector3 m_Spot;
    private float m_MotionTime;

    private void Awake()
    {
        init();
    }

    /// <summary>Keeps the pin's first state, which ResetPin restores (also before its Awake).</summary>
    private void init()
    {
        if (m_IsInitialized)
        {
            return;
        }

        m_IsInitialized = true;
        m_Rigidbody = GetComponent<Rigidbody>();
        m_IsKinematicAtStart = m_Rigidbody != null && m_Rigidbody.isKinematic;
        m_StartRotation = transform.localRotation;
        m_StartPosition = transform.localPosition;
    }

    /// <summary>Standing again, still, no motion; the level then places it.</summary>
    public void ResetPin()
    {
        init();
        IsDown = false;
        Move = false;
        Rotate = false;
        m_HasSpot = false;
        m_MotionTime = 0f;
        transform.localRotation = m_StartRotation;
        transform.localPosition = m_StartPosition;
        if (m_Rigidbody != null)
        {
            m_Rigidbody.velocity = Vector3.zero;
            m_Rigidbody.isKinematic = m_IsKinematicAtStart;
        }
    }

    private void FixedUpdate()
    {
        if (IsDown || (!Move && !Rotate))
        {
            return;
        }

        // The spot is taken at the first step after the level placed the pin.
        if (!m_HasSpot)
        {
            m_HasSpot = true;
            m_Spot = transform.localPosition;
            m_MotionTime = 0f;
        }

        if (m_Rigidbody != null)
        {
            m_Rigidbody.isKinematic = true;
        }

        m_MotionTime += Time.fixedDeltaTime;
        if (Move)
        {
            Vector3 dest = new Vector3(DestVector.x, m_Spot.y, DestVector.z);
            float length = Vector3.Distance(m_Spot, dest);
            if (length > 0f)
            {
                transform.localPosition = Vector3.Lerp(m_Spot, dest, Mathf.PingPong(m_MotionTime * MoveSpeed, length) / length);
            }
        }
        else
        {
            Quaternion turn = Quaternion.AngleAxis(m_MotionTime * RotateSpeed, RotateAxis);
            transform.localPosition = DestVector + turn * (m_Spot - DestVector);
        }
    }

    private void OnCollisionEnter(Collision i_Collision)
    {
        if (IsDown)
        {
            return;
        }

        GameObject other = i_Collision.gameObject;
        Pin otherPin = other.GetComponent<Pin>();
        if (other.CompareTag(Tags.Ball) || (otherPin != null && otherPin.IsDown))
        {
            knock(other.transform.position, i_Collision.relativeVelocity);
        }
    }

    /// <summary>Counts the pin once, tips it over away from the hitter and lets it fall free.</summary>
    private void knock(Vector3 i_HitterPosition, Vector3 i_RelativeVelocity)
    {
        IsDown = true;

        Vector3 away = transform.position - i_HitterPosition;
        away.y = 0f;
        if (away.sqrMagnitude < 1e-6f)
        {
            away = new Vector3(-i_RelativeVelocity.x, 0f, -i_RelativeVelocity.z);
        }

        away = away.sqrMagnitude < 1e-6f ? Vector3.forward : away.normalized;
        transform.rotation = Quaternion.AngleAxis(90f, Vector3.Cross(Vector3.up, away)) * transform.rotation;

        // A standing dynamic pin already got the hit's push from the contact; a scripted one
        // (kinematic) gets it here.
        if (m_Rigidbody != null && m_Rigidbody.isKinematic)
        {
            m_Rigidbody.isKinematic = false;
            m_Rigidbody.velocity = away * Mathf.Max(i_RelativeVelocity.magnitude * 0.5f, k_MinKnockSpeed);
        }

        Singleton<GameManager>.Instance.SetPinsDown(1);
        Singleton<DataManager>.Instance.AddPins(1);
    }
}
