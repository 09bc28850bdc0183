using UnityEngine;

/// <summary>
/// Empty behaviour; attaching it changes nothing in the scene.
/// </summary>
public class testScript : MonoBehaviour {

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
