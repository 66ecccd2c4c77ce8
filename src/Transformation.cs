/*
 * Swaps the player between a Players body and a Spider body for the slot saved under the
 * PlayerPrefs key player, where 1, 2 and 3 select index 0, 1 and 2 of Players, Spider, Animation
 * and _Animator. Each swap hides the current controls and body and plays a trigger on the matching
 * Animation object. A coroutine then waits 2 s before placing the new body, switching cameras,
 * retargeting the minimap and orbit camera, and showing the new controls. GameManager.Instance.Jet
 * is true while the Spider body is active or coming.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Transformation : MonoBehaviour
{
    public GameObject SpiderButton, RebotButton;
    public CanvasGroup TransformerControls, SpiderControls;
    public GameObject TransformerCamera, SpiderCam;
    public GameObject[] Spider, Players, Animation;
    public Animator[] _Animator;
    public bl_MiniMap Map;
    public ThirdPersonOrbitCam targets;

    // Start is called before the first frame update
    void Start()
    {
        // GetInt returns 0 when the key is missing, so with no valid slot the minimap keeps its
        // target.
        if (PlayerPrefs.GetInt("player") == 1)
        {
            Map.m_Target = Players[0];
        }
        if (PlayerPrefs.GetInt("player") == 2)
        {
            Map.m_Target = Players[1];
        }
        if (PlayerPrefs.GetInt("player") == 3)
        {
            Map.m_Target = Players[2];
        }

        // Zero alpha hides the spider controls, and turning off interactable and blocksRaycasts
        // lets touches pass through to what lies beneath.
        SpiderControls.alpha = 0;
        SpiderControls.interactable = false;
        SpiderControls.blocksRaycasts = false;
        // This button stays hidden until a Spider body is in place.
        RebotButton.SetActive(false);
            GameManager.Instance.Jet = false;
    }

    /// <summary>
    /// Starts the swap to the Spider body; the three branches differ only in the array index, and
    /// any other slot value does nothing.
    /// </summary>
    public void RebotToSpider()
    {
        if (PlayerPrefs.GetInt("player") == 1)
        {
            GameManager.Instance.Jet = true;
            // Hiding SpiderButton keeps this swap from starting again until ConvertTransformer
            // shows it.
            SpiderButton.SetActive(false);
            TransformerControls.alpha = 0;
            TransformerControls.interactable = false;
            TransformerControls.blocksRaycasts = false;
            // The transition object takes the Players body's pose so the animation plays where
            // that body stood.
            Animation[0].transform.position = Players[0].transform.position;
            Animation[0].transform.rotation = Players[0].transform.rotation;
            Animation[0].SetActive(true);
            _Animator[0].SetTrigger("Reverse");
            // The body is hidden only after its pose has been copied.
            Players[0].SetActive(false);
            StartCoroutine(WaitForSpider());
        }

        else if (PlayerPrefs.GetInt("player") == 2)
        {
            // Slot 2 repeats the slot 1 steps with index 1.
            GameManager.Instance.Jet = true;
            SpiderButton.SetActive(false);
            TransformerControls.alpha = 0;
            TransformerControls.interactable = false;
            TransformerControls.blocksRaycasts = false;
            Animation[1].transform.position = Players[1].transform.position;
            Animation[1].transform.rotation = Players[1].transform.rotation;
            Animation[1].SetActive(true);
            _Animator[1].SetTrigger("Reverse");
            Players[1].SetActive(false);
            StartCoroutine(WaitForSpider());
        }

        else if (PlayerPrefs.GetInt("player") == 3)
        {
            // Slot 3 repeats them with index 2.
            GameManager.Instance.Jet = true;
            SpiderButton.SetActive(false);
            TransformerControls.alpha = 0;
            TransformerControls.interactable = false;
            TransformerControls.blocksRaycasts = false;
            Animation[2].transform.position = Players[2].transform.position;
            Animation[2].transform.rotation = Players[2].transform.rotation;
            Animation[2].SetActive(true);
            _Animator[2].SetTrigger("Reverse");
            Players[2].SetActive(false);
            StartCoroutine(WaitForSpider());
        }
    }

    /// <summary>
    /// The slot is read once, before the wait, so the branch is fixed when the coroutine starts.
    /// </summary>
    IEnumerator WaitForSpider()
    {
        if (PlayerPrefs.GetInt("player") == 1)
        {
            yield return new WaitForSeconds(2f);
            // The Spider body appears at the hidden Players body's pose, which the transition
            // object also started from.
            Spider[0].transform.position = Players[0].transform.position;
            Spider[0].transform.rotation = Players[0].transform.rotation;
            GameManager.Instance.Jet = true;
            RebotButton.SetActive(true);
            Map.m_Target = Spider[0];
            Spider[0].SetActive(true);
            // Only one camera object is active at a time: TransformerCamera goes off as SpiderCam
            // comes on.
            TransformerCamera.SetActive(false);
            SpiderCam.SetActive(true);
            // The orbit camera and minimap now follow the Spider body.
            targets.player = Spider[0].transform;
            Animation[0].SetActive(false);


            // Spider controls become visible and usable only after the 2 s wait.
            SpiderControls.alpha = 1;
            SpiderControls.interactable = true;
            SpiderControls.blocksRaycasts = true;

        }
        else if (PlayerPrefs.GetInt("player") == 2)
        {
            // Same sequence as slot 1 with index 1.
            yield return new WaitForSeconds(2f);
            Spider[1].transform.position = Players[1].transform.position;
            Spider[1].transform.rotation = Players[1].transform.rotation;
            GameManager.Instance.Jet = true;
            RebotButton.SetActive(true);
            Map.m_Target = Spider[1];
            Spider[1].SetActive(true);
            TransformerCamera.SetActive(false);
            SpiderCam.SetActive(true);
            targets.player = Spider[1].transform;
            Animation[1].SetActive(false);

            SpiderControls.alpha = 1;
            SpiderControls.interactable = true;
            SpiderControls.blocksRaycasts = true;
        }
        else if (PlayerPrefs.GetInt("player") == 3)
        {
            // Same sequence with index 2.
            yield return new WaitForSeconds(2f);
            Spider[2].transform.position = Players[2].transform.position;
            Spider[2].transform.rotation = Players[2].transform.rotation;
            GameManager.Instance.Jet = true;
            RebotButton.SetActive(true);
            Map.m_Target = Spider[2];
            Spider[2].SetActive(true);
            TransformerCamera.SetActive(false);
            SpiderCam.SetActive(true);
            targets.player = Spider[2].transform;
            Animation[2].SetActive(false);

            SpiderControls.alpha = 1;
            SpiderControls.interactable = true;
            SpiderControls.blocksRaycasts = true;
        }
    }
    /// <summary>
    /// Mirrors RebotToSpider: the spider controls and RebotButton go away at once, Jet turns false
    /// and the transition plays its Frwd trigger from the Spider body's pose.
    /// </summary>
    public void SpiderToRobot()
    {
        if (PlayerPrefs.GetInt("player") == 1)
        {
            SpiderControls.alpha = 0;
            SpiderControls.interactable = false;
            SpiderControls.blocksRaycasts = false;
            RebotButton.SetActive(false);
            GameManager.Instance.Jet = false;
            // Animation takes the Spider body's pose, which ConvertTransformer later hands to the
            // Players body.
            Animation[0].transform.position = Spider[0].transform.position;
            Animation[0].transform.rotation = Spider[0].transform.rotation;
            Animation[0].SetActive(true);
            _Animator[0].SetTrigger("Frwd");
            Spider[0].SetActive(false);
            StartCoroutine(ConvertTransformer());
        }
        else if (PlayerPrefs.GetInt("player") == 2)
        {
            SpiderControls.alpha = 0;
            SpiderControls.interactable = false;
            SpiderControls.blocksRaycasts = false;
            RebotButton.SetActive(false);
            GameManager.Instance.Jet = false;
            Animation[1].transform.position = Spider[1].transform.position;
            Animation[1].transform.rotation = Spider[1].transform.rotation;
            Animation[1].SetActive(true);
            _Animator[1].SetTrigger("Frwd");
            Spider[1].SetActive(false);
            StartCoroutine(ConvertTransformer());
        }
        else if (PlayerPrefs.GetInt("player") == 3)
        {
            SpiderControls.alpha = 0;
            SpiderControls.interactable = false;
            SpiderControls.blocksRaycasts = false;
            RebotButton.SetActive(false);
            GameManager.Instance.Jet = false;
            Animation[2].transform.position = Spider[2].transform.position;
            Animation[2].transform.rotation = Spider[2].transform.rotation;
            Animation[2].SetActive(true);
            _Animator[2].SetTrigger("Frwd");
            Spider[2].SetActive(false);
            StartCoroutine(ConvertTransformer());
        }
    }

    /// <summary>
    /// As in WaitForSpider, the slot is checked before the 2 s wait.
    /// </summary>
    IEnumerator ConvertTransformer()
    {
        if (PlayerPrefs.GetInt("player") == 1)
        {
            yield return new WaitForSeconds(2f);
            // Only position is copied back; the Players body keeps its own rotation.
            Players[0].transform.position = Animation[0].transform.position;
            SpiderButton.SetActive(true);
            Players[0].SetActive(true);
            // The orbit camera and minimap go back to the Players body, and TransformerCamera
            // replaces SpiderCam.
            targets.player = Players[0].transform;
            Animation[0].SetActive(false);
            TransformerCamera.SetActive(true);
            SpiderCam.SetActive(false);
            GameManager.Instance.Jet = false;
            Map.m_Target = Players[0];

            // Transformer controls return only now, completing the swap started in SpiderToRobot.
            TransformerControls.alpha = 1;
            TransformerControls.interactable = true;
            TransformerControls.blocksRaycasts = true;
        }
        else if (PlayerPrefs.GetInt("player") == 2)
        {
            // Same steps for slot 2, index 1.
            yield return new WaitForSeconds(2f);
            Players[1].transform.position = Animation[1].transform.position;
            SpiderButton.SetActive(true);
            Players[1].SetActive(true);
            targets.player = Players[1].transform;
            Animation[1].SetActive(false);
            TransformerCamera.SetActive(true);
            SpiderCam.SetActive(false);
            GameManager.Instance.Jet = false;
            Map.m_Target = Players[1];

            TransformerControls.alpha = 1;
            TransformerControls.interactable = true;
            TransformerControls.blocksRaycasts = true;
        }
        else if (PlayerPrefs.GetInt("player") == 3)
        {
            // Same steps for slot 3, index 2.
            yield return new WaitForSeconds(2f);
            Players[2].transform.position = Animation[2].transform.position;
            SpiderButton.SetActive(true);
            Players[2].SetActive(true);
            targets.player = Players[2].transform;
            Animation[2].SetActive(false);
            TransformerCamera.SetActive(true);
            SpiderCam.SetActive(false);
            GameManager.Instance.Jet = false;
            Map.m_Target = Players[2];

            TransformerControls.alpha = 1;
            TransformerControls.interactable = true;
            TransformerControls.blocksRaycasts = true;
        }
    }
}
