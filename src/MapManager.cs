/*
 * Lets the server pick a map and shows the choice on every client. On the server, Start hooks each
 * child of mainMap tagged MapChoiceButton to DungeonChoiceButton. On every peer, Start collects
 * the CheckImage images one level below those children. A click sends the clicked button's object
 * name through a client RPC, and each client then resets all checks, lights the named one and
 * records the map number.
 */
using UnityEngine;
using Unity.Netcode;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;


public class MapManager : NetworkBehaviour
{
    [SerializeField] Sprite mapCheckActiveSprite;
    [SerializeField] Sprite mapCheckInactiveSprite;
    public int currentChoiceMapNum;
    [SerializeField] Transform mainMap;
    Transform jobChoiceUI;

    List<Image> mapCheckList = new List<Image>();

    private void Start()
    {
        // Only the server adds listeners, because a ClientRpc can only be sent from the server.
        if (PlayerStat.Instance != null && PlayerStat.Instance.IsServer)
        {
            for (int i = 0; i < mainMap.childCount; i++)
            {
                if (mainMap.GetChild(i).CompareTag("MapChoiceButton"))
                {
                    mainMap.GetChild(i).GetComponent<Button>().onClick.AddListener(DungeonChoiceButton);
                }
            }
        }
        for (int i = 0; i < mainMap.childCount; i++)
        {
            for (int a = 0; a < mainMap.GetChild(i).childCount; a++)
            {
                if (mainMap.GetChild(i).GetChild(a).CompareTag("CheckImage"))
                {
                    mapCheckList.Add(mainMap.GetChild(i).GetChild(a).GetComponent<Image>());
                }
            }
        }

        mainMap.gameObject.SetActive(true);
    }
    void DungeonChoiceButton()
    {
        // The clicked button is read as the EventSystem's current selection, and its name is what
        // clients look up.
        DungeonChoiceCheckImageUpdateClientRpc(EventSystem.current.currentSelectedGameObject.name);
        
    }

    [ClientRpc]
    void DungeonChoiceCheckImageUpdateClientRpc(string buttonObjName)
    {
        if (NetworkManager == null||!NetworkManager.IsListening)
        {
            return;
        }

        foreach (Image checkImage in mapCheckList)
        {
            checkImage.sprite = mapCheckInactiveSprite;
        }
        // GameObject.Find matches by name, so each button name must be unique among active
        // objects.
        GameObject.Find(buttonObjName).transform.Find("ButtonCheckImage").GetComponent<Image>().sprite = mapCheckActiveSprite;
        // Any other name lights its check but leaves currentChoiceMapNum at its previous value.
        switch (buttonObjName)
        {
            case "VillageButton":
                currentChoiceMapNum = 1;
                    break;
            case "GoblinDungeonButton":
                currentChoiceMapNum = 2;
                break;
        }


    }
}
