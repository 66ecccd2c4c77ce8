/*
 * Turns this object every frame to face Target, using its transform cached in Start.
 */
using UnityEngine;

public class lookat : MonoBehaviour {
 public  Transform Target;
 private Transform Self;

void Start()
{
	Self = transform;
}
	void Update () {
          Self.LookAt(Target);
	}
}
