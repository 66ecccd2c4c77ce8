using UnityEngine;

public class Magnatic : MonoBehaviour
{
    public GameObject Magnet;

    float forceFactor = 10;

    // Update is called once per frame
    void Update()
    {
        // The pull grows with distance to Magnet. Scaling by frame time keeps it even across frame
        // rates, since this runs in Update.
        gameObject.GetComponent<Rigidbody>().AddForce((Magnet.transform.position - transform.position) * forceFactor * Time.smoothDeltaTime);
    }
}
