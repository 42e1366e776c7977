/*
 * Runs a screen transition by growing and shrinking an image's size: it shrinks to 0 to reveal the
 * screen and grows to 2300 × 2300 to cover it. Once it is covered, the server either starts the
 * dungeon on the clients or asks for the next stage, depending on which fade-out was requested,
 * and the reveal starts again after one second. Only one branch runs per frame, and a reveal
 * already in progress takes priority over any fade-out requested meanwhile.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class FadeInOut : MonoBehaviour
{
    [SerializeField]
    private float fadeSpeed = 2300f;
    private Image fadeImage;
    public SceneManager sceneManager;
    [SerializeField]
    private BattleStateManager battleStateManager;

    private bool isFadeIn;
    private bool isFadeOut;
    private bool isFadeOutSceneMove;
    // Start is called before the first frame update
    void Start()
    {
        fadeImage = transform.GetComponent<Image>();
        // A reveal starts as soon as the object starts.
        isFadeIn = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (isFadeIn)
        {
            fadeImage.rectTransform.sizeDelta = new Vector2(fadeImage.rectTransform.sizeDelta.x - fadeSpeed * Time.deltaTime, fadeImage.rectTransform.sizeDelta.y - fadeSpeed * Time.deltaTime);
            // Both axes must reach 0 before the reveal ends, and the size is then set to exactly 0
            // so it never stays negative.
            if (fadeImage.rectTransform.sizeDelta.x <= 0 && fadeImage.rectTransform.sizeDelta.y <= 0)
            {
                fadeImage.rectTransform.sizeDelta = new Vector2(0, 0);
                isFadeIn = false;
            }
        }
        else if (isFadeOutSceneMove)
        {
            fadeImage.rectTransform.sizeDelta = new Vector2(fadeImage.rectTransform.sizeDelta.x + fadeSpeed * Time.deltaTime, fadeImage.rectTransform.sizeDelta.y + fadeSpeed * Time.deltaTime);
            // At full cover the size is clamped to 2300, the reveal is scheduled, and only the
            // server sends the dungeon-start call to the clients.
            if (fadeImage.rectTransform.sizeDelta.x >= 2300 && fadeImage.rectTransform.sizeDelta.y >= 2300)
            {
                isFadeOutSceneMove = false;
                fadeImage.rectTransform.sizeDelta = new Vector2(2300, 2300);
                StartCoroutine(FadeOutCoroutine());
                if (sceneManager.IsServer)
                {
                    sceneManager.DungeonStartClientRpc();
                }
            }
        }
        else if(isFadeOut)
        {
            fadeImage.rectTransform.sizeDelta = new Vector2(fadeImage.rectTransform.sizeDelta.x + fadeSpeed * Time.deltaTime, fadeImage.rectTransform.sizeDelta.y + fadeSpeed * Time.deltaTime);
            if (fadeImage.rectTransform.sizeDelta.x >= 2300 && fadeImage.rectTransform.sizeDelta.y >= 2300)
            {
                // Only the server requests the next-stage setup once the screen is fully covered.
                if (sceneManager.IsServer)
                {
                    battleStateManager.NextStageSettingServerRpc();
                }
                isFadeOut = false;
                fadeImage.rectTransform.sizeDelta = new Vector2(2300, 2300);
                StartCoroutine(FadeOutCoroutine());
            }
        }
    }

    /// <summary>
    /// true chooses the dungeon-start path and false the next-stage path; the request takes effect
    /// only once no reveal is running.
    /// </summary>
    public void StartFadeOut(bool isSceneMove)
    {
        if (isSceneMove)
        {
            isFadeOutSceneMove = true;
            return;
        }
        isFadeOut = true;
    }

    /// <summary>
    /// Holds the screen covered for one second before revealing it again.
    /// </summary>
    IEnumerator FadeOutCoroutine()
    {
        yield return new WaitForSeconds(1f);
        isFadeIn = true;
    }
}
