/*
 * Stores camera follow distance, height and damping values on a target object.
 */
using UnityEngine;

public class CamTargetFollowData : MonoBehaviour {
    public float distance;
    public float height;
    public float rotationDamping;
    public float heightDamping;
}
