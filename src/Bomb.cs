/*
 * Pushes away enemies around a bomb: thaaa finds every collider within radius of Boomb's position
 * and gives each Enemy-tagged one that has its own Rigidbody an upward-biased impulse explosion.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Bomb : MonoBehaviour
{
    public GameObject Boomb;
    public ParticleSystem exp;
    public float power = 10.0f;
    public float radius = 5.0f;
    public float upForce = 1.0f;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void FixedUpdate()
    {
       
    }
    public void thaaa()
    {
        Vector3 explosionPos = Boomb.transform.position;
        Collider[] colliders = Physics.OverlapSphere(explosionPos, radius);
        foreach (Collider hit in colliders)
        {
            if (hit.tag == "Enemy")
            {
                // The Rigidbody is looked up on the collider's own object, so a tagged collider
                // without one there gets no force.
                Rigidbody rb = hit.GetComponent<Rigidbody>();

                if (rb != null)

                    rb.AddExplosionForce(power, explosionPos, radius, upForce, ForceMode.Impulse);
            }
        }
    }

    IEnumerator wait()
    {
        yield return new WaitForSeconds(1f);
        exp.Stop();
    }
}
