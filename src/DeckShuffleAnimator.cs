/*
 * Plays the reshuffle effect: small card images fly one after another in an arc from the used pile
 * to the deck, and a callback runs after the last one lands. The total time is cardCount ×
 * delayBetween + flyDuration, and callers read these public fields to know how long to wait.
 * Positions are changed from world space to canvas space so both piles can be followed from one
 * parent.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class DeckShuffleAnimator : MonoBehaviour
{
    [SerializeField]
    private RectTransform deckRect;
    [SerializeField]
    private RectTransform usedDeckRect;
    [SerializeField]
    private GameObject miniCardPrefab;
    [SerializeField]
    private Transform cardParent;
    [SerializeField]
    private Canvas canvas;

    /// <summary>
    /// Set by the caller before PlayShuffleAnimation; with 0, only flyDuration passes before the
    /// callback runs.
    /// </summary>
    public int cardCount;
    public float flyDuration = 0.5f;
    public float delayBetween = 0.08f;

    // 셔플 애니메이션 실행
    public void PlayShuffleAnimation(System.Action onComplete = null)
    {
        StartCoroutine(ShuffleCoroutine(onComplete));
    }

    private IEnumerator ShuffleCoroutine(System.Action onComplete)
    {
        // Each mini card runs in its own coroutine, so the flights overlap and start delayBetween
        // apart.
        for (int i = 0; i < cardCount; i++)
        {
            StartCoroutine(FlyMiniCard());
            yield return new WaitForSeconds(delayBetween);
        }

        // Waiting one more flyDuration lets the last card, launched just before, finish before the
        // callback runs.
        yield return new WaitForSeconds(flyDuration);
        onComplete?.Invoke();
    }

    private IEnumerator FlyMiniCard()
    {
        GameObject miniCard = Instantiate(miniCardPrefab, cardParent);
        RectTransform miniRect = miniCard.GetComponent<RectTransform>();
        Image miniImage = miniCard.GetComponent<Image>();
        
        miniRect.anchoredPosition = usedDeckRect.anchoredPosition;

        Vector2 startPos = WorldToCanvasPos(usedDeckRect);
        Vector2 endPos = WorldToCanvasPos(deckRect);
        // The control point sits 200 units above the midpoint, which bends the path into an arc.
        Vector2 controlPoint = (startPos + endPos) / 2f + Vector2.up * 200f;

        float elapsed = 0f;
        while (elapsed < flyDuration)
        {
            elapsed += Time.deltaTime;
            // Clamping makes the last frame land exactly on endPos.
            float t = Mathf.Clamp01(elapsed / flyDuration);
            float easedT = 1f - Mathf.Pow(1f - t, 3f);

            // Quadratic Bézier curve; at easedT = 0.5 the point is 0.25 start + 0.5 control + 0.25
            // end.
            Vector2 pos =
                Mathf.Pow(1f - easedT, 2f) * startPos +
                2f * (1f - easedT) * easedT * controlPoint +
                Mathf.Pow(easedT, 2f) * endPos;

            miniRect.anchoredPosition = pos;
            yield return null;
        }

        Destroy(miniCard);
    }
    
    Vector2 WorldToCanvasPos(RectTransform target)
    {
        // Goes world → screen → local point of the canvas rect, with the canvas camera used in
        // both steps.
        Vector2 screenPos = RectTransformUtility.WorldToScreenPoint(canvas.worldCamera, target.position);
        RectTransformUtility.ScreenPointToLocalPointInRectangle(canvas.GetComponent<RectTransform>(), screenPos, canvas.worldCamera, out Vector2 localPos);
        return localPos;
    }
}
