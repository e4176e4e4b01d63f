using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Start and Update are empty, so attaching this changes nothing at run time.
/// </summary>
public class MusicToggle : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
