/*
 * Fills a card's face from the object named CardData. Cards tagged WearItemCard read
 * wearItemCardData; others read the skill list of the current jobNum. Face children are read by
 * position: 0 art, 2 name, 3 effect, and 1 cost for skill cards only.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CardDragHandler : MonoBehaviour
{
    public int cardNum;    // 카드 번호

    void Start()
    {
        DrawReset();
    }

    // 카드 데이터로 카드 앞면 갱신
    public void DrawReset()
    {
        CardData cardData = GameObject.Find("CardData").GetComponent<CardData>();
        Image cardImage = transform.GetChild(0).GetComponent<Image>();
        TextMeshProUGUI cardNameText = transform.GetChild(2).GetComponent<TextMeshProUGUI>();
        TextMeshProUGUI cardEffectText = transform.GetChild(3).GetComponent<TextMeshProUGUI>();

        // A wear card returns here and leaves the cost child unchanged.
        if (CompareTag("WearItemCard"))
        {
            cardImage.sprite = cardData.wearItemCardData[cardNum].sprite;
            cardNameText.text = cardData.wearItemCardData[cardNum].cardName;
            cardEffectText.text = cardData.wearItemCardData[cardNum].cardEffect;
            return;
        }

        // jobNum 1 picks the thief list and 2 the wizard list; any other value, 0 included, keeps
        // the warrior list.
        List<CardData.JobSkillCard> cardDatas = cardData.warriorSkillCardData;
        switch (cardData.jobNum)
        {
            case 1:
                cardDatas = cardData.thiefSkillCardData;
                break;
            case 2:
                cardDatas = cardData.wizardCardData;
                break;
        }
        // cardNum is a list index, so it must be below the list's count.
        cardImage.sprite = cardDatas[cardNum].sprite;
        transform.GetChild(1).GetComponent<TextMeshProUGUI>().text = cardDatas[cardNum].cost.ToString();
        cardNameText.text = cardDatas[cardNum].cardName;
        cardEffectText.text = cardDatas[cardNum].effectText;
    }
}
