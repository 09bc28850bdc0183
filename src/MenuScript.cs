/*
 * Runs the main menu. Buttons load the game scene, quit, or slide the credits and collectibles
 * panels between a bottom anchor and a centre anchor using the animateOverTime coroutine. The left
 * and right buttons cycle textBody through five fixed collectible texts. Every slide reads the
 * shared currentLerpTime, which each click resets before starting a new coroutine, so slides that
 * overlap advance the same timer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;


public class MenuScript : MonoBehaviour
{
    public Transform bottomPosTransform;
    public Transform centerPosTransform;
    public Transform creditsTransform;
    public Transform collectiblesTransform;


    //collectibles vars
    public UnityEngine.UI.Text textBody;
    /// <summary>
    /// Index into collectibleTextArray, kept in 0 to 4 by the wrap-around in the left and right
    /// handlers.
    /// </summary>
    private int currentTextColletible = 0;

    private string collect_0 = "caca caca caca caca caca caca caca caca caca caca caca caca caca caca caca caca caca caca caca caca caca caca caca caca caca FIN";
    private string collect_1 = "pichi pichi pichi pichi pichi pichi pichi pichi pichi pichi pichi pichi pichi pichi pichi pichi pichi pichi pichi pichi pichi FIN";
    private string collect_2 = "teta teta teta teta teta teta teta teta teta teta teta teta teta teta teta teta teta teta teta teta teta teta teta teta teta FIN";
    private string collect_3 = "culo culo culo culo culo culo culo culo culo culo culo culo culo culo culo culo culo culo culo culo culo culo culo culo culo FIN";
    private string collect_4 = "pito pito pito pito pito pito pito pito pito pito pito pito pito pito pito pito pito pito pito pito pito pito pito pito pito FIN";

    /// <summary>
    /// Filled in Awake from collect_0 to collect_4 in order; its length drives the wrap in both
    /// arrow handlers.
    /// </summary>
    private string[] collectibleTextArray = new string[5];

    /// <summary>
    /// Duration of one slide in seconds, not a speed: larger values give slower slides.
    /// </summary>
    public float animationSpeed = 1f;
    private float currentLerpTime;
    /// <summary>
    /// Holds the most recently started slide; nothing here stops it.
    /// </summary>
    private IEnumerator animatorCoroutine;




    void Awake()
    {
        collectibleTextArray[0] = collect_0;
        collectibleTextArray[1] = collect_1;
        collectibleTextArray[2] = collect_2;
        collectibleTextArray[3] = collect_3;
        collectibleTextArray[4] = collect_4;
        // Runs in Awake, so textBody must already be assigned in the Inspector.
        textBody.text = collectibleTextArray[currentTextColletible];
    }


    public IEnumerator animateOverTime(float startX, float startY, float endX, float endY, Transform targetTransform)
    {
        while (true)
        {

            // currentLerpTime is shared, so every running slide adds its frame time to it.
            currentLerpTime += Time.deltaTime;
            if (currentLerpTime > animationSpeed)
            {
                currentLerpTime = animationSpeed;
            }

            float t = currentLerpTime / animationSpeed;
            // Smoothstep easing reshapes t to 3t² - 2t³; for example 0.5 stays 0.5, and 0.25
            // becomes 0.15625.
            t = t * t * (3f - 2f * t);



            // t reaches 1 only once the time is clamped, so the last frame snaps to the end point
            // instead of lerping.
            if (t < 1.0f)
            {
                // z is forced to 0 every frame, whatever the target's own z.
                targetTransform.position = new Vector3(Mathf.Lerp(startX, endX, t), Mathf.Lerp(startY, endY, t),0);
                yield return null;
            }
            else
            {
                targetTransform.position = new Vector3(endX, endY, 0);
                // Ends this routine, not the one stored in animatorCoroutine, which may be a newer
                // slide.
                yield break;
            }
        }

    }



    public void playClick()
    {
        SceneManager.LoadScene(SceneNamesScript.Game);
    }

    public void creditsClick()
    {
        currentLerpTime = 0;
        animatorCoroutine = animateOverTime(bottomPosTransform.position.x, bottomPosTransform.position.y, centerPosTransform.position.x, centerPosTransform.position.y, creditsTransform);
        StartCoroutine(animatorCoroutine);
        // Only the credits slide plays a sound; the collectibles slide is silent.
        SoundManagerScript.instance.Play(SoundManagerScript.instance.littleBoat);
    }

    public void exitClick()
    {
        Application.Quit();
    }
    public void collectiblesClick()
    {
        currentLerpTime = 0;
        animatorCoroutine = animateOverTime(bottomPosTransform.position.x, bottomPosTransform.position.y, centerPosTransform.position.x, centerPosTransform.position.y, collectiblesTransform);
        StartCoroutine(animatorCoroutine);
    }



    //collectibles methods
    public void collectiblesLeftClick()
    {
        // Stepping below 0 wraps to the last index, so 0 becomes 4.
        if (currentTextColletible >= 0)
        {
            currentTextColletible--;
            if (currentTextColletible == -1)
            {
                currentTextColletible = collectibleTextArray.Length - 1;
            }
        }
        textBody.text = collectibleTextArray[currentTextColletible];
    }
    public void collectiblesRightClick()
    {
        // Stepping past the last index wraps to 0, so 4 becomes 0.
        if (currentTextColletible >= 0 && currentTextColletible < collectibleTextArray.Length)
        {
            currentTextColletible++;
            if (currentTextColletible == collectibleTextArray.Length)
            {
                currentTextColletible = 0;
            }
        }
        textBody.text = collectibleTextArray[currentTextColletible];
    }




    public void backClickFromCredits()
    {
        currentLerpTime = 0;
        // Reverse of creditsClick: same anchors, with start and end swapped.
        animatorCoroutine = animateOverTime(centerPosTransform.position.x, centerPosTransform.position.y, bottomPosTransform.position.x, bottomPosTransform.position.y, creditsTransform);
        StartCoroutine(animatorCoroutine);
    }
    public void backClickFromCollectibles()
    {
        currentLerpTime = 0;
        animatorCoroutine = animateOverTime(centerPosTransform.position.x, centerPosTransform.position.y, bottomPosTransform.position.x, bottomPosTransform.position.y, collectiblesTransform);
        StartCoroutine(animatorCoroutine);
    }


}
