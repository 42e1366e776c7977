using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;
using Unity.Netcode;

public class PlayerOwnUIManager : MonoBehaviour
{
    [SerializeField]
    private Transform inventoryObj;
    [SerializeField]
    private Transform itemCards;
    [SerializeField]
    private TextMeshProUGUI inventoryCardNumText;
    public List<CardDragHandler> cardInInventoryList = new List<CardDragHandler>();
    private PlayerStat playerStat;
    private CardData cardData;
    [SerializeField]
    private Transform skillDeckObj;
    [SerializeField]
    private Transform skillCards;
    [SerializeField]
    private TextMeshProUGUI skillDeckCardNumText;
    public List<CardDragHandler> cardSkillDeckList = new List<CardDragHandler>();

    // Start is called before the first frame update
    void Start()
    {
        // sceneLoaded is a static event, so the handler must be removed in OnDestroy, or it keeps
        // being called after this object is gone.
        UnityEngine.SceneManagement.SceneManager.sceneLoaded += IntoTheCanvas;
        cardData = transform.Find("CardData").GetComponent<CardData>();
        foreach (PlayerStat playerData in FindObjectsByType<PlayerStat>(FindObjectsSortMode.None))
        {
            // Matches by network owner, so the last PlayerStat owned by the local client is used.
            if (NetworkManager.Singleton.LocalClientId == playerData.OwnerClientId)
            {
                playerStat = playerData;
            }
        }
    }

    void OnDestroy()
    {
        UnityEngine.SceneManagement.SceneManager.sceneLoaded -= IntoTheCanvas;
    }

    // Update is called once per frame
    void Update()
    {
        if(Input.GetKeyDown(KeyCode.I))
        {
            InventoryButton();
        }
        else if(Input.GetKeyDown(KeyCode.K))
        {
            SkillDeckButton();
        }

        if(Input.GetKeyDown(KeyCode.Alpha1))
        {
            CardGet(3);
        }
        else if(Input.GetKeyDown(KeyCode.Alpha2))
        {
            CardGet(4);
        }
        else if(Input.GetKeyDown(KeyCode.Alpha3))
        {
            CardGet(5);
        }
        else if(Input.GetKeyDown(KeyCode.Alpha4))
        {
            CardGet(6);
        }

        // Recomputed each frame; the 8 matches the limit checked by the inventory card getters.
        inventoryCardNumText.text = $"({cardInInventoryList.Count}/8)";
        skillDeckCardNumText.text = $"({cardSkillDeckList.Count}/10)";
    }

    /// <summary>
    /// The two panels are exclusive: opening one closes the other, and closing a panel also hides
    /// its children except "Back", so they start hidden when it opens again.
    /// </summary>
    public void InventoryButton()
    {
        UIObjectsDeactive(inventoryObj);
        if(skillDeckObj.gameObject.activeSelf)
        {
            UIObjectsDeactive(skillDeckObj);
            skillDeckObj.gameObject.SetActive(false);
        }
        inventoryObj.gameObject.SetActive(!inventoryObj.gameObject.activeSelf);
    }

    public void SkillDeckButton()
    {
        UIObjectsDeactive(skillDeckObj);
        if(inventoryObj.gameObject.activeSelf)
        {
            UIObjectsDeactive(inventoryObj);
            inventoryObj.gameObject.SetActive(false);
        }
        skillDeckObj.gameObject.SetActive(!skillDeckObj.gameObject.activeSelf);
    }

    /// <summary>
    /// Does nothing while the parent is hidden, and the child named "Back" always keeps its state.
    /// </summary>
    void UIObjectsDeactive(Transform parent)
    {
        if(parent.gameObject.activeSelf)
        {
            for(int i = 0; i < parent.childCount; i++)
            {
                if(parent.GetChild(i).gameObject.name != "Back")
                {
                    parent.GetChild(i).gameObject.SetActive(false);
                }
            }
        }
    }

    public void PlayerWearItemChange(int itemType, int itemCardNum)
    {
        playerStat.PlayerWearItemChangeServerRpc(itemType, itemCardNum);
    }
    public void StartWeaponCardGetButton()
    {
        // Only if the inventory has fewer than 8 cards; for job 0 the card is set to number 0, and
        // other jobs keep the prefab's card number.
        if(cardInInventoryList.Count < 8)
        {
            GameObject card = Instantiate(cardData.cardPrefab, itemCards.transform);
            card.tag = "WearItemCard";
            if(playerStat.playerJobNum.Value == 0)
            {
                card.GetComponent<CardDragHandler>().cardNum = 0;
            }
            cardInInventoryList.Add(card.GetComponent<CardDragHandler>());
            // Removing the button makes this starting grant a one-time action.
            Destroy(inventoryObj.Find("RandomItemCardGetButton").gameObject);
        }
    }
    public void ItemCardGetButton(int cardNum)
    {
        if(cardInInventoryList.Count < 8)
        {
            GameObject card = Instantiate(cardData.cardPrefab, itemCards.transform);
            card.tag = "WearItemCard";
            card.GetComponent<CardDragHandler>().cardNum = cardNum;
            cardInInventoryList.Add(card.GetComponent<CardDragHandler>());
        }
    }

    /// <summary>
    /// Gives four cards of type 0, four of type 1 and two of type 2, ten in all, which matches the
    /// "/10" shown for the deck.
    /// </summary>
    public void BasicSkillCardGet()
    {
        for(int i = 0; i < 4; i++)
        {
            CardGet(0);
            CardGet(1);
        }
        for(int i = 0; i < 2; i++)
        {
            CardGet(2);
        }
    }

    /// <summary>
    /// Every skill card is both a child of skillCards and an entry in cardSkillDeckList, so the
    /// count shown and the list that battles copy stay together.
    /// </summary>
    void CardGet(int cardNumber)
    {
        GameObject card = Instantiate(cardData.cardPrefab, skillCards.transform);
        card.tag = "SkillCard";
        card.GetComponent<CardDragHandler>().cardNum = cardNumber;
        cardSkillDeckList.Add(card.GetComponent<CardDragHandler>());
    }

    void IntoTheCanvas(Scene scene, LoadSceneMode mode)
    {
        if (scene.name == "MapChoice")
        {
            // On MapChoice any other instance is destroyed, so only this one is left before it
            // moves under the scene's Canvas.
            foreach (var p in FindObjectsByType<PlayerOwnUIManager>(FindObjectsSortMode.None))
            {
                if (p != this) Destroy(p.gameObject);
            }

            transform.SetParent(GameObject.Find("Canvas").transform);

            return;
        }
        if (scene.name == "SampleScene")
        {
            transform.SetParent(GameObject.Find("Canvas").transform);
        }
    }

    public void AddDontDestroy()
    {
        // Unparented first, because DontDestroyOnLoad applies only to root objects.
        transform.SetParent(null);
        DontDestroyOnLoad(gameObject);
    }
}
