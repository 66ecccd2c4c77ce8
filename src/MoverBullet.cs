/*
 * Launches the bullet with one impulse of Speed along its forward axis at spawn, and destroys it
 * on its first collision or after Lifetime seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class MoverBullet : MonoBehaviour
{
	public float Speed = 50f;
	public int Lifetime;
    public float damage = 10f;
    public GameObject collisionEffect;

	// Use this for initialization
	void Start()
	{
		Destroy(gameObject, Lifetime);
   
        GetComponent<Rigidbody>().AddForce(transform.forward * Speed, ForceMode.Impulse);

    }
    private void OnCollisionEnter(Collision other)
    {
        Destroy(gameObject);
    }
}
