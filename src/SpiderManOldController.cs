using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using UnityEngine.SocialPlatforms;

/// <summary>
/// Older hero controller with web swinging, the web pull to a building, wall sticking and a jump
/// off the wall.
/// </summary>
public class SpiderManOldController : MonoBehaviour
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
    public Transform swingCamPos;
    public Transform wallDetectionPoint;
    public float walloffset;
    public GameObject hook;
    public Transform hookTargetObject;
    public float smoothing;
    public float swingUpForce;
    public float rotationSpeed;
    public float swingEndSpeed;
    public float rotationSpeedHorizontal;
    public Material webMat;
    public AudioClip webAttach;
    public AudioClip webDeattach;

    RaycastHit hit;                        //Raycast Hit
    Transform detectionObject;             //Point Where we are going to instantiate our RayCast
    Rigidbody rb;
    Animator anime;
    Vector3 m_Move;
    float tempFarwd;

    public bool stickToWall;             //to be sure about the climbing current status if the spider man is climbing using web
    bool wallRunning;
    GameObject currentHook;Vector3 hookTarget;
    bool swinging;

    bool canStickAgain = false;
    Vector3 webAttachPoint;
    bool callOnce = true;

    LineRenderer webLine;
    AudioSource myAudio;
    #endregion
    public bool push = false;
    LayerMask myMask = 1 << 15;
    float ResetTime = 3;
    public Camera Cam_player;
    public float range = 100;
    public Vector3 newposition;
    float forceFactor = 10;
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

    void PlayAudio(AudioClip clip)
    {
        myAudio.PlayOneShot(clip);
    }
    #endregion

    #region //Update
    void Update()
    {

        if (swinging)
        {
            // Redraws both ends of the web line each frame while swinging.
            webLine.SetPosition(0, hookTargetObject.position);
            webLine.SetPosition(1, webAttachPoint);
        }
    }
    #endregion
    #region //FixedUpdate
    private void FixedUpdate()
    {
        // Once forward() succeeds, this pull and a new StickToWall run every physics step until a
        // StickToWall marks the body as stuck.
        if (stickToWall == false && canStickAgain == true)
        {

                print("I'm innnnnnnnnnnnn");
            gameObject.transform.position = Vector3.Lerp(transform.position, newposition, Time.deltaTime * 5);
            StartCoroutine(StickToWall(hit.transform, hit.normal));

        }


        // Jumping off with X works only while stuck to the wall.
        if (CrossPlatformInputManager.GetButtonDown("X") && stickToWall == true)  //Handles Jumping from the wall
        {
            JumpTriggerd();
        }


        //steer at while swinging
        if (CrossPlatformInputManager.GetAxis("Horizontal") != 0 && swinging == true)
        {
            // At full tilt the Horizontal axis yaws rotationSpeedHorizontal degrees per second.
            transform.Rotate(Vector3.up * rotationSpeedHorizontal * CrossPlatformInputManager.GetAxis("Horizontal") * Time.deltaTime);
        }


        if (push == true)
        {
            // Drives the body forward in world space during the 1 s push window after leaving a
            // wall.
            transform.Translate(transform.forward * wallMoveSpeed * Time.deltaTime, Space.World);
        }
        // When free, pitch eases back to 0 (LerpAngle takes the short way across 360) while
        // forward force keeps being added.
        if (transform.eulerAngles.x != 0 && swinging == false && stickToWall == false && push == false)
        {
            transform.eulerAngles = new Vector3(Mathf.LerpAngle(transform.eulerAngles.x, 0, Time.deltaTime * smoothing), transform.eulerAngles.y, 0);
            GetComponent<Rigidbody>().AddForce(transform.forward * swingUpForce, ForceMode.Force);
        }


        if (swinging)
        {

            
            // Pitches the body backward every step while swinging.
            transform.Rotate(-Vector3.right * rotationSpeed * Time.deltaTime);

        }

        // The camera target is reset every step while off the wall.
        if (stickToWall == false)
            ChangeCamTarget(normalCamPos);

    }

    /// <summary>
    /// Launches forward at swingEndSpeed and removes the hinge and web line. Animator layer 6 is
    /// muted and the swing camera is levelled.
    /// </summary>
    public void BreakWeb()   //in the case of breaking the web
    {
        rb.velocity = transform.forward * swingEndSpeed;
        Destroy(GetComponent<HingeJoint>());
        Destroy(GetComponent<LineRenderer>());
        swinging = false;
       
        Invoke("UndoSwinging", 0.5f);
        anime.SetLayerWeight(6, 0);
        swingCamPos.localEulerAngles = Vector3.zero;
        PlayAudio(webDeattach);
    }
    private void JumpTriggerd()
    {
        ResetGroundData();
    }

    private void ApplyExtraTurnRotation()
    {
      

        // Normalise the movement vector and make it proportional to the turning speed
        if (m_Move.magnitude > 1)
            m_Move.Normalize();
        float turnAmount = Mathf.Atan2(m_Move.x, m_Move.z);
        float turnSpeed = Mathf.Lerp(40, 80, wallMoveSpeed);
        transform.Rotate(0, turnAmount * turnSpeed * Time.deltaTime, 0);
        transform.eulerAngles = new Vector3(-90, transform.eulerAngles.y, transform.eulerAngles.z);

    }

    private void ResetRayCastDistance()
    {
        frwDistance = tempFarwd;
        ResetTime = 3;
    }

    /// <summary>
    /// Stops pending StickToWall calls, turns the body upright and starts the push window.
    /// frwDistance is zero for 0.5 s so the wall cannot be caught again right away.
    /// </summary>
    private void ResetGroundData()
    {
        StopAllCoroutines();
        transform.rotation = Quaternion.FromToRotation(transform.up, Vector3.up) * transform.rotation;
        push = true;
        anime.SetBool("WallClimb", false);
        ChangeCamTarget(normalCamPos);
        
        frwDistance = 0;
        
        
        Invoke("ResetRayCastDistance",0.5f);
        wallRunning = false;
        stickToWall = false;

        // Only one ResetPush is pending at a time, so push ends 1 s after the first jump.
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
    bool forceOnce = true;

    /// <summary>
    /// Adds an upward impulse of 500 at most once a second. ResetForce re-arms it and adds a
    /// forward impulse of 100.
    /// </summary>
    void ForceAfter()
    {
        if (forceOnce)
        {
            forceOnce = false;
            rb.AddForce(transform.up * 500, ForceMode.Impulse);
            Invoke("ResetForce", 1);
        }
    }

    void ResetForce()
    {
        forceOnce = true;
        rb.AddForce(transform.forward * 100, ForceMode.Impulse);
    }

    /// <summary>
    /// The parameters go unused; the field hit supplies the normal. Waits 0.2 s, then turns gravity
    /// off and aligns up with the wall. After 2 s more it marks the body as stuck, which ends the
    /// pull in FixedUpdate.
    /// </summary>
    IEnumerator StickToWall(Transform ObjectToStick, Vector3 normal)
    {
        yield return new WaitForSeconds(0.2f);

        rb.useGravity = false;
        transform.rotation = Quaternion.FromToRotation(transform.up, hit.normal) * transform.rotation;

        anime.SetBool("WallClimb", true);
        ChangeCamTarget(wallCamPos);
        yield return new WaitForSeconds(2);
        canStickAgain = false;
        stickToWall = true;

    }
    /// <summary>
    /// Same as StickToWall but without the delay or the climb animation.
    /// </summary>
    void WallImediate(Transform ObjectToStick, Vector3 normal)
    {
        rb.useGravity = false;
        transform.rotation = Quaternion.FromToRotation(transform.up, hit.normal) * transform.rotation;

        ChangeCamTarget(wallCamPos);

    }

    private void ChangeCamTarget(Transform target)
    {
        CamTargetFollowData camTarget = target.GetComponent<CamTargetFollowData>();

    }
    #endregion


    /// <summary>
    /// There is no stop flag here; canStickAgain alone keeps a second hit from replacing
    /// newposition.
    /// </summary>
    public void forward()
    {
        RaycastHit webHit;

        if (Physics.Raycast(Cam_player.transform.position, Cam_player.transform.forward, out webHit, range))
        {
            if (webHit.collider.tag == "Building")
            {


                if (canStickAgain == false)
                {
                    Debug.Log(webHit.transform.tag);

                    newposition = webHit.point;
                    hit = webHit;
                    
                    
                    canStickAgain = true;

                }
            }
        }
    }


    /// <summary>
    /// Sets the climb animation after 1 s.
    /// </summary>
    IEnumerator wait()
    {
        yield return new WaitForSeconds(1f);
        anime.SetBool("WallClimb", true);
    }
}
