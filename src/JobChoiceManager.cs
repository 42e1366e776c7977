/*
 * Runs the job selection screen, paging through three job entries with previous and next buttons
 * and filling the panel with each job's name, picture, two weapon cards, two skill cards and intro
 * text. Text and sprites are read from a CardData object found by name, using indices stored per
 * job. Confirming sends the chosen page number to the server as the job, stores it locally, hands
 * out the starting skill cards, then hides this screen and shows the main map.
 */
using System.Collections.Generic;
using TMPro;
using Unity.Netcode;
using UnityEngine;
using UnityEngine.UI;

public class JobChoiceManager : MonoBehaviour
{
    /// <summary>
    /// The current page is also the job number that is sent when the choice is confirmed.
    /// </summary>
    private int pageNum = 0;
    private CardData cardData;

    [SerializeField]
    private Transform nextButton;
    [SerializeField]
    private Transform prevButton;
    [SerializeField]
    private Transform mainMap;

    [SerializeField]
    private TextMeshProUGUI nameText;
    [SerializeField]
    private Image characterImage;
    [SerializeField]
    private Transform UseWeaponImage;
    [SerializeField]
    private Transform UseSkillImage;
    [SerializeField]
    private TextMeshProUGUI IntroductionText;
    [Header("직업 소개 정보")]
    public List<JobIntroduction> jobIntroductionData;
    [System.Serializable]
    public struct JobIntroduction
    {
        public string nameText;
        public Sprite characterImage;
        /// <summary>
        /// Indices into CardData.wearItemCardData.
        /// </summary>
        public int UseWeaponNum1;
        public int UseWeaponNum2;
        /// <summary>
        /// Indices into the skill list that AllUIChange picks for this page.
        /// </summary>
        public int UseSkillNum1;
        public int UseSkillNum2;
        public string IntroductionText;
    };
    // Start is called before the first frame update
    void Start()
    {
        cardData = GameObject.Find("CardData").GetComponent<CardData>();
        AllUIChange(pageNum);
    }

    public void JobChoiceButton()
    {
        foreach (PlayerStat playerData in FindObjectsByType<PlayerStat>(FindObjectsSortMode.None))
        {
            // Picks the PlayerStat whose player number matches the local client, so the server
            // request goes through the local player's object.
            if (playerData.playerNumber.Value == (int)NetworkManager.Singleton.LocalClientId)
            {
                playerData.PlayerJobChoiceServerRpc(pageNum);
                break;
            }
        }
        cardData.jobNum = pageNum;

        // Gives the basic skill cards right after the job is chosen.
        GameObject.Find("PlayerOwnUI").GetComponent<PlayerOwnUIManager>().BasicSkillCardGet();

        gameObject.SetActive(false);
        mainMap.gameObject.SetActive(true);
    }

    /// <summary>
    /// Keeps the page between 0 and 2 by hiding Next when moving to 2 and Prev when moving to 0,
    /// and showing them again when leaving those ends; for example, Next on page 1 hides Next and
    /// goes to page 2.
    /// </summary>
    public void PrevAndNextButton(bool isNext)
    {
        if (isNext)
        {
            if (pageNum == 1)
            {
                nextButton.gameObject.SetActive(false);
            }
            else if (pageNum == 0)
            {
                prevButton.gameObject.SetActive(true);
            }
            pageNum += 1;
        }
        else
        {
            if (pageNum == 1)
            {
                prevButton.gameObject.SetActive(false);
            }
            else if (pageNum == 2)
            {
                nextButton.gameObject.SetActive(true);
            }
            pageNum -= 1;
        }
        AllUIChange(pageNum);
    }

    void AllUIChange(int page)
    {
        nameText.text = jobIntroductionData[page].nameText;
        characterImage.sprite = jobIntroductionData[page].characterImage;
        // Each card slot uses a fixed child layout: child 0 is the picture, child 1 the cost
        // label, child 2 the name label and child 3 the effect text; weapon slots leave child 1
        // unset.
        Transform weapon1 = UseWeaponImage.GetChild(0);
        weapon1.GetChild(0).GetComponent<Image>().sprite = cardData.wearItemCardData[jobIntroductionData[page].UseWeaponNum1].sprite;
        weapon1.GetChild(2).GetChild(0).GetComponent<TextMeshProUGUI>().text = cardData.wearItemCardData[jobIntroductionData[page].UseWeaponNum1].cardName;
        weapon1.GetChild(3).GetComponent<TextMeshProUGUI>().text = cardData.wearItemCardData[jobIntroductionData[page].UseWeaponNum1].cardEffect;
        Transform weapon2 = UseWeaponImage.GetChild(1);
        weapon2.GetChild(0).GetComponent<Image>().sprite = cardData.wearItemCardData[jobIntroductionData[page].UseWeaponNum2].sprite;
        weapon2.GetChild(2).GetChild(0).GetComponent<TextMeshProUGUI>().text = cardData.wearItemCardData[jobIntroductionData[page].UseWeaponNum2].cardName;
        weapon2.GetChild(3).GetComponent<TextMeshProUGUI>().text = cardData.wearItemCardData[jobIntroductionData[page].UseWeaponNum2].cardEffect;
        List<CardData.JobSkillCard> skillData = cardData.warriorSkillCardData;
        // Page 0, 1 or 2 picks the matching skill list. Any other page returns here, after the
        // name, picture and weapons are filled but before the skills and intro text.
        switch(page)
        {
            case 0:
                skillData = cardData.warriorSkillCardData;
                break;
            case 1:
                skillData = cardData.thiefSkillCardData;
                break;
            case 2:
                skillData = cardData.wizardCardData;
                break;
            default:
                return;
        }
        Transform skill1 = UseSkillImage.GetChild(0);
        skill1.GetChild(0).GetComponent<Image>().sprite = skillData[jobIntroductionData[page].UseSkillNum1].sprite;
        skill1.GetChild(1).GetChild(0).GetComponent<TextMeshProUGUI>().text = skillData[jobIntroductionData[page].UseSkillNum1].cost.ToString();
        skill1.GetChild(2).GetChild(0).GetComponent<TextMeshProUGUI>().text = skillData[jobIntroductionData[page].UseSkillNum1].cardName;
        skill1.GetChild(3).GetComponent<TextMeshProUGUI>().text = PlusEffectTextColorChange(skillData[jobIntroductionData[page].UseSkillNum1].effectText);
        Transform skill2 = UseSkillImage.GetChild(1);
        skill2.GetChild(0).GetComponent<Image>().sprite = skillData[jobIntroductionData[page].UseSkillNum2].sprite;
        skill2.GetChild(1).GetChild(0).GetComponent<TextMeshProUGUI>().text = skillData[jobIntroductionData[page].UseSkillNum2].cost.ToString();
        skill2.GetChild(2).GetChild(0).GetComponent<TextMeshProUGUI>().text = skillData[jobIntroductionData[page].UseSkillNum2].cardName;
        skill2.GetChild(3).GetComponent<TextMeshProUGUI>().text = PlusEffectTextColorChange(skillData[jobIntroductionData[page].UseSkillNum2].effectText);
        IntroductionText.text = jobIntroductionData[page].IntroductionText;
    }

    /// <summary>
    /// Splits on single spaces and wraps each of four fixed keywords in red rich-text tags. Empty
    /// pieces from double spaces are added back, so the spacing is kept, and only the one trailing
    /// space is trimmed.
    /// </summary>
    string PlusEffectTextColorChange(string text)
    {
        string[] effectStringList = text.Split(' ');
        string result = "";
        foreach(string effectStringText in effectStringList)
        {
            if(effectStringText == "충격" || effectStringText == "관통" || effectStringText == "이중" || effectStringText == "광역")
            {
                result += $"<color=red>{effectStringText}</color> ";
            }
            else
            {
                result += $"{effectStringText} ";
            }
        }
        return result.TrimEnd();
    }
}
