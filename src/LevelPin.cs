using UnityEngine;

/// <summary>
/// A pin's spot in a level layout. With MoveDest the pin goes to and fro towards it; with
/// RotatePivot it turns about it on RotateAxis (positions local to the level).
/// </summary>
public class LevelPin : MonoBehaviour
{
    public Transform MoveDest;
    public Transform RotatePivot;
    public Vector3 RotateAxis = Vector3.up;
}
