/*
 * Shows the details of a card as a UI panel. Start caches the panel's image and text children,
 * finds the CardData object, keeps the PlayerStat owned by this client, then hides the panel.
 * CardDataChange re-shows the panel and fills it from the chosen job's card list. The effect text
 * is shown with certain keywords coloured red.
 */
using System;
using System.Collections.Generic;
using TMPro;
using Unity.Netcode;
using UnityEngine;
using UnityEngine.UI;

public class AnotherPlayerUseCardAlarm : MonoBehaviour
{
    private Image cardBackImage;
    private Image cardImage;
    private TextMeshProUGUI cardcostText;
    private TextMeshProUGUI cardNameText;
    private TextMeshProUGUI cardEffectText;
    private CardData cardData;
    private PlayerStat playerStat;
    // Start is called before the first frame update
    void Start()
    {
        // Children must be ordered: card image, cost, name, effect text.
        cardBackImage = transform.GetComponent<Image>();
        cardImage = transform.GetChild(0).GetComponent<Image>();
        cardcostText = transform.GetChild(1).GetComponent<TextMeshProUGUI>();
        cardNameText = transform.GetChild(2).GetComponent<TextMeshProUGUI>();
        cardEffectText = transform.GetChild(3).GetComponent<TextMeshProUGUI>();
        cardData = GameObject.Find("CardData").GetComponent<CardData>();
        PlayerStat[] playerStats = FindObjectsByType<PlayerStat>(FindObjectsSortMode.None);
        foreach (PlayerStat stat in playerStats)
        {
            // If several stats match, the last one found is kept.
            if (NetworkManager.Singleton.LocalClientId == stat.OwnerClientId)
            {
                playerStat = stat;
            }
        }
        gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void CardDataChange(int cardNum, int jobNum)
    {
        gameObject.SetActive(true);
        List<CardData.JobSkillCard> cardDatas = new List<CardData.JobSkillCard>();
        // A jobNum outside 0–2 leaves the list empty, so indexing below throws
        // ArgumentOutOfRangeException.
        switch (jobNum)
        {
            case 0:
                cardDatas = cardData.warriorSkillCardData;
                break;
            case 1:
                cardDatas = cardData.thiefSkillCardData;
                break;
            case 2: cardDatas = cardData.wizardCardData; break;
        }
        cardImage.sprite = cardDatas[cardNum].sprite;
        cardcostText.text = cardDatas[cardNum].cost.ToString();
        cardNameText.text = cardDatas[cardNum].cardName;
        cardEffectText.text = PlusEffectTextColorChange(cardDatas[cardNum].effectText);
    }
    private string PlusEffectTextColorChange(string text)
    {
        // Words split on single spaces match only exactly, so a keyword with punctuation attached
        // stays uncoloured.
        string[] words = text.Split(' ');
        string result = "";

        foreach (var word in words)
        {
            if (word == "충격" || word == "관통" || word == "이중" || word == "광역")
            {
                // A matching keyword is wrapped in a TextMeshPro red colour tag, e.g.
                // "<color=red>word</color> ".
                result += "<color=red>" + word + "</color> ";
            }
            else
            {
                result += word + " ";
            }
        }
        // Removes the trailing space appended after the last word.
        return result.TrimEnd();
    }
}
