/*
 * Drives an enemy that fires at target while close enough and takes damage until it dies. Update
 * checks the squared distance to target, stops the shoot animation when out of range, and
 * otherwise faces target and runs separate timers for spawning bullet copies and playing gunSound.
 * ReduceEnemyHealth lowers enemyHealth, mirrors it on healthSlider and, at zero or below, runs the
 * death sequence once. The dead flag it sets makes Update return early from then on.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnemyFireGrounded : MonoBehaviour {
    public GameObject bullet;
    public Transform bulletSpawnLocation;
    public float fireRate;
    public float fireRateSound;
    public AudioClip gunSound;
    public float maxRange;
    public Transform target;
    private bool startFire = false;
    private float nextFireTime;
    private float nextFireTimeSound;
    public float enemyHealth;
    public GameObject mainCanvas;
    public Slider healthSlider;
    public GameObject blast;
    public Transform explosivePosition;
    private AudioSource audioSource;
    private Animator anime;
    private Vector3 playerPos;
    private bool triggerAnime = true;
    private bool isInRange;
    private bool dead;
    private RaycastHit hit;
    public int counter;
    /// <summary>
    /// Start inverts this value, so the raycast hits every layer except the ones set here (layer 14
    /// by default).
    /// </summary>
    public int layerMask = 1 << 14;

    // Use this for initialization
    void Start()
    {
        audioSource = GetComponent<AudioSource>();
        anime = GetComponent<Animator>();
        layerMask = ~layerMask;
    }

    // Update is called once per frame
    void Update()
    {
        if (mainCanvas != null)
        {
            mainCanvas.transform.LookAt(target);
        }

        playerPos = target.position - transform.position;

        // maxRange is compared with a squared distance, so it must be the square of the range: 400
        // means 20 units.
        if (playerPos.sqrMagnitude < maxRange)
        {
            isInRange = true;
        }
        else
        {
            isInRange = false;
        }

        // Out of range, StopAnimation re-arms triggerAnime so the shoot animation starts again on
        // the next in-range frame.
        if (!isInRange)
        {
            StopAnimation();
        }

        if (!isInRange || dead)
        {
                return;
        }

        transform.LookAt(target);
        transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, 0);
        bulletSpawnLocation.LookAt(target);
        bullet.transform.LookAt(target);
        // The spawn point is flattened to yaw only, so bullets leave horizontally even when target
        // is higher or lower.
        bulletSpawnLocation.eulerAngles = new Vector3(0, bulletSpawnLocation.eulerAngles.y, 0);
        // nextFireTime is set to now and then advanced by fireRate, so shots are two fireRate
        // apart: a shot at 10 s with fireRate 1 stores 11, and the next fires once Time.time
        // passes 12.
        if (Time.time > nextFireTime + fireRate)
        {
            nextFireTime = Time.time;
            // Setting the tag on bullet before Instantiate gives the spawned copy that tag.
            bullet.tag = "MissileEnemy";
            Instantiate(bullet, bulletSpawnLocation.position, bulletSpawnLocation.rotation);
            // Re-aiming after the spawn lets the ray follow the full line to target, pitch
            // included; the next frame flattens the spawn point again.
            bulletSpawnLocation.LookAt(target);
            if(Physics.Raycast(bulletSpawnLocation.position, bulletSpawnLocation.forward, out hit, Mathf.Infinity, layerMask))
            {
                if(hit.transform.CompareTag("Player"))
                {
                }
            }
            nextFireTime += fireRate;
        }
        if (Time.time > nextFireTimeSound + fireRateSound)
        {
            nextFireTimeSound = Time.time;
            if (audioSource)
            {
                audioSource.PlayOneShot(gunSound);
            }
            nextFireTimeSound += fireRateSound;
        }
        if (triggerAnime)
        {
            triggerAnime = false;
            StartAnimation();
        }
    }

    public void ReduceEnemyHealth(float damage)
    {
        enemyHealth -= damage;
        healthSlider.value = enemyHealth;
        if(enemyHealth<=0 && !dead)
        {
            dead = true;
            // Needs the object to have a parent and a grandparent; the grandparent is retagged
            // Finish.
            transform.parent.parent.tag = "Finish";
            if (anime)
            {
                anime.SetTrigger("Dead");
                
            }
            else if(GameManager.Instance.CurrentLevel == 5)
            {
                gameObject.GetComponent<Rigidbody>().AddExplosionForce(300, explosivePosition.position, 5.0F, 5.0F);
            }
            else
            {
                gameObject.GetComponent<Rigidbody>().AddExplosionForce(300, explosivePosition.position, 5.0F, 5.0F);
            }
            
            if (mainCanvas != null)
            {
                mainCanvas.SetActive(false);

            }
            if (GetComponent<CapsuleCollider>())
            {
                GetComponent<CapsuleCollider>().enabled = false;
            }
            else if (GetComponent<BoxCollider>())
            {
                GetComponent<BoxCollider>().enabled = false;
            }
            if (anime)
            {
                transform.parent = null;
            }
            GameObject obj = Instantiate(blast, transform.position, transform.rotation);
            Destroy(obj, 2f);
            // Animated enemies are destroyed 3 s after the Dead trigger and others after 0.5 s;
            // the blast copy goes after 2 s.
            if (anime)
            {
                Destroy(gameObject, 3f);
            }
            else if (GameManager.Instance.CurrentLevel == 5)
            {
                Destroy(gameObject, 0.5f);
            }
            else
            {
                Destroy(gameObject, 0.5f);
            }
        }
    }

    private void StartAnimation()
    {
        startFire = true;
        if (anime)
        {
            anime.SetBool("Shoot", true);
        }

    }

    private void StopAnimation()
    {
        startFire = false;
        if (anime)
        {
            anime.SetBool("Shoot", false);
        }
        triggerAnime = true;
    }
}
