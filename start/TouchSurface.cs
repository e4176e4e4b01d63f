using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// The full-screen touch area of the scene: what an event trigger does in Unity, pointer down and
/// pointer up handed on to the scripts wired to it.
/// </summary>
public class TouchSurface : MonoBehaviour
{
    public UnityEvent OnDown = new UnityEvent();
    public UnityEvent OnUp = new UnityEvent();
}
