using UnityEngine;

public class Warning : MonoBehaviour {
	bool fade = true;
	// Use this for initialization
	void Start () {
		// Fires every 0.5s, half the 1s tween, alternating double and normal size.
		InvokeRepeating ("Fade", 0.5f, 0.5f);
	}
	
	// Update is called once per frame
	void Update () {

	}
	void Fade(){
		if (fade) {
			iTween.ScaleTo(gameObject, new Vector3(2,2,2), 1f);
			fade = false;
		}
		else {
			iTween.ScaleTo(gameObject, new Vector3(1,1,1), 1f);
			fade = true;
		}
	}
}
