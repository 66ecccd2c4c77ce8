/*
 * Switches the player between a walking robot form and a jet form in a Unity scene. Start shows
 * the robot, its camera and its controls, and hides the jet and the in-between animation object.
 * The button handler acts only when both input axes read zero. It swaps the button sprite, flips
 * GameManager.Instance.Jet, places and triggers the animation object, and starts a coroutine.
 * After a delay, that coroutine activates the other form, retargets the minimap and swaps which
 * CanvasGroup receives input. The counter field records the current form and gates the
 * water-shooting methods and the weapon swap in Update.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

public class TransformationA : MonoBehaviour {


    public GameObject Transformer;
    public GameObject Animation;
    public GameObject Jet;
    public Animator Ani;
    public Image Changebutton;
    public Sprite JetSprite;
    public Sprite RobotSprite;

    /// <summary>
    /// Holds 1 while in robot form (set in Start and at the end of ConvertTransformer) and 0 once
    /// ConvertJet finishes. During a transformation it still holds the previous form's value.
    /// </summary>
    public int counter;

    public CanvasGroup TransformerControls;

    public CanvasGroup JetControls;

    public GameObject TransformerCamera;

    public bl_MiniMap Map;

    public GameObject RobotShoot_water, fire_shoot_Robo, water_shoot_Robo;

    public bool water;

    private void Start()
    {

        Map.m_Target = Transformer;
        Transformer.SetActive(true);
        TransformerCamera.SetActive(true);
        Animation.SetActive(false);
        Jet.SetActive(false);


        TransformerControls.alpha = 1;
        TransformerControls.interactable = true;
        TransformerControls.blocksRaycasts = true;

        JetControls.alpha = 0f;
        JetControls.interactable = false;
        JetControls.blocksRaycasts = false;

        counter = 1;
        water = false;

    }



    private void Update()
    {

        // On levels 9 and 10, every frame sets water and, while in robot form, replaces the fire
        // weapon object with the water one. Other levels leave both objects as they are.
        if (GameManager.Instance.CurrentLevel == 9 || GameManager.Instance.CurrentLevel == 10)
        {
            water = true;
            if (counter == 1)
            {
                fire_shoot_Robo.SetActive(false);
                water_shoot_Robo.SetActive(true);
            }
        }
    }


    public void TransfomationButton()
    {
        // A press is ignored while either axis is nonzero, so the player cannot transform while
        // moving.
        if ((CrossPlatformInputManager.GetAxis("Horizontal") == 0) && (CrossPlatformInputManager.GetAxis("Vertical") == 0))
        {
            if (GameManager.Instance.Jet == false)
            {
                GameManager.Instance.Jet = true;

                Changebutton.sprite = RobotSprite;
                TransformerCamera.SetActive(false);

                // The animation starts 50 units above the robot, so a robot at y=10 gives y=60.
                // ConvertJet later places the jet at this height.
                Animation.transform.position = new Vector3(
                  Transformer.transform.position.x,
                  Transformer.transform.position.y + 50,
                  Transformer.transform.position.z);

                Animation.transform.rotation = Transformer.transform.rotation;
                Animation.SetActive(true);
                Ani.SetTrigger("Frwd");

                // The robot disappears at once, and the jet appears only after the 2.0 second wait
                // in ConvertJet.
                Transformer.SetActive(false);
                StartCoroutine(ConvertJet());


            }
            else
            {

                Changebutton.sprite = JetSprite;


                GameManager.Instance.Jet = false;

                Animation.transform.position = Jet.transform.position;
                Animation.transform.rotation = Jet.transform.rotation;
                Animation.SetActive(true);
                Jet.SetActive(false);

                Ani.SetTrigger("Reverse");

                StartCoroutine(ConvertTransformer());

            }

        }
    }


    IEnumerator ConvertTransformer()
    {

        // The button stays disabled until the end of the coroutine, so a second press cannot start
        // an overlapping conversion.
        Changebutton.GetComponent<Button>().interactable = false;

        // While the Reverse animation plays, the robot reappears at the jet's position only after
        // 2.2 seconds.
        yield return new WaitForSeconds(2.2f);
        Transformer.transform.position = Jet.transform.position;
        Transformer.SetActive(true);
        Transformer.GetComponent<BasicBehaviour>().IsFlying(false);
        Transformer.GetComponent<FlyBehaviour>().changeFlyState();
        Transformer.transform.rotation = Jet.transform.rotation;
        Animation.SetActive(false);
        TransformerCamera.SetActive(true);
        TransformerCamera.GetComponent<ThirdPersonOrbitCam>().enabled = true;

        // After a further 0.2 seconds the orbit camera is enabled again, and only then do the
        // robot controls and the button return.
        yield return new WaitForSeconds(0.2f);
        TransformerCamera.GetComponent<ThirdPersonOrbitCam>().enabled = true;

        Map.m_Target = Transformer;
        TransformerControls.alpha = 1;
        TransformerControls.interactable = true;
        TransformerControls.blocksRaycasts = true;

        JetControls.alpha = 0f;
        JetControls.interactable = false;
        JetControls.blocksRaycasts = false;

        Changebutton.GetComponent<Button>().interactable = true;
        counter = 1;
    }

    IEnumerator ConvertJet()
    {
        Changebutton.GetComponent<Button>().interactable = false;
        Animation.transform.rotation = Transformer.transform.rotation;

        yield return new WaitForSeconds(2.0f);
        Jet.transform.position = Animation.transform.position;
        Map.m_Target = Jet;
        Jet.SetActive(true);
        Jet.transform.rotation = Animation.transform.rotation;
        Animation.SetActive(false);

        TransformerControls.alpha = 0;
        TransformerControls.interactable = false;
        TransformerControls.blocksRaycasts = false;

        JetControls.alpha = 1;
        JetControls.interactable = true;
        JetControls.blocksRaycasts = true;
        Changebutton.GetComponent<Button>().interactable = true;
        StopAllCoroutines();
        // Counter changes only here, so water shooting stays enabled during the whole 2 second
        // switch to jet form.
        counter = 0;
    }

    /// <summary>
    /// While counter is 1, a press sets the robot Animator's Shoot flag and shows RobotShoot_water,
    /// and WaterWorkUp clears both. In jet form both methods do nothing.
    /// </summary>
    public void WaterWorkDown()
    {
        if (counter == 1)
        {
            Transformer.GetComponent<Animator>().SetBool("Shoot", true);
            RobotShoot_water.SetActive(true);
        }
    }
    public void WaterWorkUp()
    {
        if (counter == 1)
        {
            Transformer.GetComponent<Animator>().SetBool("Shoot", false);
            RobotShoot_water.SetActive(false);
        }
    }
}
