/*
 * Runs one player's battle deck: it clones the player's skill cards into a draw pile, draws cards
 * into the hand each turn and reshuffles the used pile back in when the draw pile is empty. The
 * piles are the child lists of two transforms, so their counts are childCount, and a card leaves
 * the pile when it is reparented to the canvas. BattleStartSetting needs Start to have run first,
 * because it reads the UI manager that Start looks up.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using Unity.Netcode;
using UnityEngine;

public class CardManager : MonoBehaviour
{
    /// <summary>
    /// Holds a copy of the player's skill card list taken at battle start; BattleDeckReset clears
    /// it.
    /// </summary>
    [SerializeField]
    private List<CardDragHandler> originalSkillDeck = new List<CardDragHandler> { };
    private PlayerOwnUIManager playerOwnUImanager;
    [SerializeField]
    private Transform canvas;

    [SerializeField]
    private TextMeshProUGUI battleDeckCardNumText;
    [SerializeField]
    private TextMeshProUGUI UsedCardsText;


    [SerializeField]
    private Transform currentBattleDeckObj;
    public Transform usedCardDeckObj;

    /// <summary>
    /// Counts cards drawn since the last reset; DrawCardsCoroutine stops drawing once it reaches
    /// 10.
    /// </summary>
    public int currentHandCardNum = 0;


    [SerializeField]
    private DeckShuffleAnimator deckShuffleAnimator;

    public NetworkBattlePlayer networkBattlePlayer;
    // Start is called before the first frame update
    void Start()
    {
        playerOwnUImanager = GameObject.Find("PlayerOwnUI").GetComponent<PlayerOwnUIManager>();
    }

    // Update is called once per frame
    void Update()
    {
        battleDeckCardNumText.text = currentBattleDeckObj.childCount.ToString();
        UsedCardsText.text = usedCardDeckObj.childCount.ToString();
    }


    public void BattleStartSetting()
    {
        // ToList makes a separate list, so later changes to the UI manager's list do not alter
        // this battle's copy.
        originalSkillDeck = playerOwnUImanager.cardSkillDeckList.ToList();

        foreach (CardDragHandler card in originalSkillDeck)
        {
            // Clones go under the draw pile, so the cards kept in the player's UI stay untouched.
            Instantiate(card.gameObject, currentBattleDeckObj).tag = "BattleCard";
        }
    }

    public void NewTurnStartDraw()
    {
        StartCoroutine(DrawCardsCoroutine());
    }

    IEnumerator DrawCardsCoroutine()
    {
        // Draws up to five cards per turn, one at a time, each waiting for its fly-out to finish.
        for (int i = 0; i < 5; i++)
        {
            if (currentHandCardNum == 10)
            {
                break;
            }
            // An empty draw pile is refilled from the used pile before picking a card.
            if (currentBattleDeckObj.childCount == 0)
            {
                deckShuffleAnimator.cardCount = usedCardDeckObj.childCount;
                // Each pass takes child 0, because reparenting shrinks the used pile; counting j
                // down from the starting count moves every card exactly once.
                deckShuffleAnimator.PlayShuffleAnimation(() => { for (int j = usedCardDeckObj.childCount; j != 0; j--) { usedCardDeckObj.GetChild(0).SetParent(currentBattleDeckObj); } });
                // Waits as long as the shuffle takes plus 0.2 s, so the cards are back before one
                // is picked; for 6 cards that is 6 × 0.08 + 0.5 + 0.2 = 1.18 s.
                yield return new WaitForSeconds(deckShuffleAnimator.cardCount * deckShuffleAnimator.delayBetween + deckShuffleAnimator.flyDuration + .2f);
            }
            // The integer Random.Range excludes its upper bound, so the index is always a valid
            // child of the pile.
            int randomCardNum = UnityEngine.Random.Range(0, currentBattleDeckObj.childCount);
            RectTransform card = currentBattleDeckObj.GetChild(randomCardNum).GetComponent<RectTransform>();
            // The pile is shown only while a card flies out of it, and it is hidden again after
            // the draw.
            currentBattleDeckObj.gameObject.SetActive(true);
            card.gameObject.SetActive(true);
            card.anchoredPosition = Vector3.zero;

            yield return StartCoroutine(MoveCard(card, new Vector2(850, 0), .1f));
            card.GetComponent<CardDragHandler>().DrawReset();
            currentBattleDeckObj.gameObject.SetActive(false);
            currentHandCardNum++;

            yield return new WaitForSeconds(.001f);
        }
    }
    /// <summary>
    /// Eases with 1 - (1 - t)³, so the card moves fast at first; at t = 0.5 it is already 87.5% of
    /// the way.
    /// </summary>
    IEnumerator MoveCard(RectTransform card, Vector2 targetPos, float duration)
    {
        Vector2 startPos = card.anchoredPosition;
        float elapsed = 0f;

        while (elapsed < duration)
        {
            elapsed += Time.deltaTime;
            float t = elapsed / duration;
            t = 1f - Mathf.Pow(1f - t, 3f);
            card.anchoredPosition = Vector2.Lerp(startPos, targetPos, t);
            yield return null;
        }

        // The last frame can overshoot the duration, so the card is snapped to the exact target
        // before it leaves the pile for the canvas.
        card.anchoredPosition = targetPos;
        card.SetParent(canvas);
    }

    public void BattleDeckReset()
    {
        currentHandCardNum = 0;
        originalSkillDeck.Clear();
        // Destroy only takes effect at the end of the frame, so the children still exist while the
        // loop runs over them.
        foreach (Transform card in currentBattleDeckObj)
        {
            Destroy(card.gameObject);
        }
        foreach (Transform card in usedCardDeckObj)
        {
            Destroy(card.gameObject);
        }
    }
}
