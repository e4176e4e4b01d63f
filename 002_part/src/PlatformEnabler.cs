using UnityEngine;

public class PlatformEnabler : MonoBehaviour
{
    public bool IOS;
    public bool Android;
    public GameObject[] GameObjects;

    private void Awake()
    {
            // The Android flag alone sets the active state of this object and of every listed
            // object.
            gameObject.SetActive(Android);
            foreach (GameObject go in GameObjects)
                go.SetActive(Android);

    }
}
