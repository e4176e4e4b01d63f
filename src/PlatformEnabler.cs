using UnityEngine;

public class PlatformEnabler : MonoBehaviour
{
    public bool IOS;
    public bool Android;
    public GameObject[] GameObjects;

    private void Awake()
    {
            // The flag of the running platform (IOS on an iPhone, else Android) sets the active
            // state of this object and of every listed object.
            bool isEnabled = Application.platform == RuntimePlatform.IPhonePlayer ? IOS : Android;
            gameObject.SetActive(isEnabled);
            foreach (GameObject go in GameObjects)
                go.SetActive(isEnabled);

    }
}
