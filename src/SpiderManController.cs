/*
 * Pulls the character onto a building it aims at and holds it there. forward raycasts from mainCam
 * and, on a Building hit, stores the point in newposition and sets canStickAgain. FixedUpdate then
 * eases the body toward that point each physics step and starts a StickToWall coroutine, which
 * after 2.2 s sets stickToWall and so ends the pull. ResetGroundData clears the wall state and
 * opens a timed push window.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using UnityEngine.SocialPlatforms;

public class SpiderManController : MonoBehaviour
{
    #region Varibales
    public float radius;                   //Its width
    public float frwDistance;                 //Distance for obs ahead
    public float frwObstacleCheck;            //distance to check obstacle in front
    public float downDistance;             //down RayCast Distnace For groundDetection

    public GameObject mainCam;
    public float wallMoveSpeed;
    public Transform normalCamPos;
    public Transform wallCamPos;
    public Transform wallDetectionPoint;
    public float smoothing;
    public float rotationSpeed;
    public float rotationSpeedHorizontal;
    public Vector3 newposition;

    RaycastHit hit;                        //Raycast Hit
    Transform detectionObject;             //Point Where we are going to instantiate our RayCast
    Rigidbody rb;
    Animator anime;
    Vector3 m_Move;
    float tempFarwd;

    public bool stickToWall;             //to be sure about the climbing current status if the spider man is climbing using web
    bool wallRunning;

    LineRenderer webLine;
    AudioSource myAudio;

    bool canStickAgain = false;
    #endregion

    /// <summary>
    /// Mask for layer 15 only; the forward SphereCast ignores every other layer.
    /// </summary>
    LayerMask myMask = 1 << 15;
    float ResetTime = 3;
    public bool push;
    bool stop = false;
    public float range = 100;
    
    
    #region //Start
    // Use this for initialization
    void Start()
    {
        rb = GetComponent<Rigidbody>();
        anime = GetComponent<Animator>();
        myAudio = GetComponent<AudioSource>();
        detectionObject = transform.GetChild(0);
        tempFarwd = frwDistance;
    }
    #endregion

    void Update()
    {
        
    }
    #region //FixedUpdate
    private void FixedUpdate()
    {
        if (stickToWall == false && canStickAgain == true)
        {

            print("I'm innnnnnnnnnnnn");
                // The Lerp factor Time.deltaTime*5 moves a fixed share of the remaining gap each
                // step: at 0.02 s per step, 10% of it.
                gameObject.transform.position = Vector3.Lerp(transform.position,newposition,Time.deltaTime*5);

            // A hit overwrites the field hit, whose normal StickToWall reads; on a miss hit keeps
            // its previous value. Either way a new coroutine starts every step, so several overlap
            // and the first to finish ends the pull.
            if (Physics.SphereCast(detectionObject.position, radius, transform.forward, out hit, frwDistance, myMask))
            {
                Invoke("CanStickAgain", 5);
                anime.SetBool("WallRun", true);
                StartCoroutine(StickToWall(hit.transform, hit.normal));
            }
            
                else
                {
                    StartCoroutine(StickToWall(hit.transform, hit.normal));

                }

        }


        
        }

    
    private void ApplyExtraTurnRotation()
    {
      

        // Normalise the movement vector and make it proportional to the turning speed
        if (m_Move.magnitude > 1)
            m_Move.Normalize();
        float turnAmount = Mathf.Atan2(m_Move.x, m_Move.z);
        // Mathf.Lerp clamps its t, so wallMoveSpeed from 0 to 1 maps to turn speeds 40 to 80: 0.5
        // gives 60, and an m_Move of (1,0,0) gives atan2 of about 1.571, about 94 degrees per
        // second.
        float turnSpeed = Mathf.Lerp(40, 80, wallMoveSpeed);
        transform.Rotate(0, turnAmount * turnSpeed * Time.deltaTime, 0);
        transform.eulerAngles = new Vector3(-90, transform.eulerAngles.y, transform.eulerAngles.z);

    }

    private void ResetRayCastDistance()
    {
        // Restores the forward cast distance saved in Start.
        frwDistance = tempFarwd;
        ResetTime = 3;
    }

    private void ResetGroundData()
    {
        rb.isKinematic = false;
        transform.rotation = Quaternion.FromToRotation(transform.up, Vector3.up) * transform.rotation;
        push = true;
        anime.SetBool("WallRun", false);
        // With frwDistance 0 the forward SphereCast reaches nothing until ResetRayCastDistance
        // runs 0.5 s later.
        frwDistance = 0;
        
        
        Invoke("ResetRayCastDistance",0.5f);
        wallRunning = false;
        stickToWall = false;

        // pushOnce keeps a single ResetPush pending, so push ends 1 s after the first reset, not
        // the last.
        if(pushOnce)
        {
            pushOnce = false;
            Invoke("ResetPush", 1);
        }
    }

    void ResetPush()
    {
        push = false;
        pushOnce = true;

    }


    bool pushOnce = true;

    IEnumerator StickToWall(Transform ObjectToStick, Vector3 normal)
    {
        yield return new WaitForSeconds(0.2f);
        anime.SetBool("WallRun", true);
        print("Tavro");
        rb.useGravity = false;
        print("A" + hit.normal);
        // Uses the field hit, not the normal parameter, so the wall normal is whatever the last
        // SphereCast or earlier hit left there.
        transform.rotation = Quaternion.FromToRotation(transform.up, hit.normal) * transform.rotation;
        yield return new WaitForSeconds(2);
        canStickAgain = false;
        stickToWall = true;

    }

  

    private void ChangeCamTarget(Transform target)
    {
        CamTargetFollowData camTarget = target.GetComponent<CamTargetFollowData>();

    }
    #endregion

    public void forward()
    {
        RaycastHit webHit;
       
     // After a successful aim stop is true, and further calls do nothing.
     if(stop == false)
        {
            if (Physics.Raycast(mainCam.transform.position, mainCam.transform.forward, out webHit, range))
            {
                if(webHit.collider.tag == "Building")
                {


                    // A pending pull (canStickAgain true) blocks a new target until StickToWall
                    // clears it.
                    if (canStickAgain == false)
                    {
                        Debug.Log(webHit.transform.tag);

                        newposition = webHit.point;


                        canStickAgain = true;
                        stop = true;

                    }
                    
                }

            }
        }
    }

}
