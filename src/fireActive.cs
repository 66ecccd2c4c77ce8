using UnityEngine;

/// <summary>
/// Placeholder with no behaviour yet; both lifecycle methods are empty.
/// </summary>
public class fireActive : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {

	}
}
