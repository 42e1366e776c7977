/*
 * Runs a networked text chat. The first press of Return opens the input field; the next press
 * sends the message. Sending calls a server RPC. The server finds the sender's PlayerStat by its
 * client id and broadcasts that player's name and the message to every client, and each client
 * adds a prefab line under the chat content. The isChatting flag switches Return between opening
 * and sending.
 */
using TMPro;
using Unity.Netcode;
using UnityEngine;
using UnityEngine.UI;

public class ChatingSystem : NetworkBehaviour
{
    #region Init Methods

    [SerializeField] private GameObject chatTextPrefab;
    private RectTransform chatContent;
    private TMP_InputField chatInputField;

    private bool isChatting;
    private PlayerStat playerStat;
    #endregion
    public override void OnNetworkSpawn()
    {
        DontDestroyOnLoad(gameObject);
    }
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Return))
        {
            // The lookup runs only while a reference is still null. The GameObject.Find paths must
            // match the scene's canvas hierarchy.
            if (chatContent == null || chatInputField == null || playerStat == null)
            {
                chatContent = GameObject.Find("Canvas/ChatPanel/Scroll View/Viewport/Content").GetComponent<RectTransform>();
                chatInputField = GameObject.Find("Canvas/ChatPanel/ChatInputField").GetComponent<TMP_InputField>();

                foreach (var ps in FindObjectsByType<PlayerStat>(FindObjectsSortMode.None))
                {
                    // The local player is the PlayerStat whose playerNumber equals the local
                    // client id cast to int.
                    if (ps.playerNumber.Value == (int)NetworkManager.Singleton.LocalClientId)
                    {
                        playerStat = ps;
                        break;
                    }
                }
            }

            if (isChatting)
            {
                SendMessage();
                return;
            }

            // With no matching PlayerStat, Return never opens the chat.
            if (playerStat == null)
            {
                return;
            }
                

            chatInputField.gameObject.SetActive(true);
            chatInputField.ActivateInputField();

            isChatting = true;
        }
    }
    public void SendMessage()
    {
        // Only spaces are stripped for this test. An empty entry closes the field without sending.
        if (chatInputField.text.Replace(" ", "") == "" || playerStat == null)
        {
            isChatting = false;
            chatInputField.gameObject.SetActive(false);
            return;
        }

        string message = chatInputField.text.Trim();
        chatInputField.text = "";

        SendChatMessageServerRpc(playerStat.playerName.Value.ToString(), message);

        isChatting = false;
        chatInputField.gameObject.SetActive(false);
    }

    [ServerRpc(RequireOwnership = false)]
    private void SendChatMessageServerRpc(string playerName, string message, ServerRpcParams serverRpcParams = default)
    {
        ulong senderClientId = serverRpcParams.Receive.SenderClientId;
        PlayerStat senderStat = null;

        foreach (var ps in FindObjectsByType<PlayerStat>(FindObjectsSortMode.None))
        {
            if (ps.playerNumber.Value == (int)senderClientId)
            {
                senderStat = ps;
                break;
            }
        }

        // An unmatched sender id broadcasts nothing. The broadcast name comes from this lookup,
        // not from the playerName argument.
        if (senderStat == null)
        {
            return;
        }

        SendChatMessageClientRpc(senderStat.playerName.Value.ToString(), message);
    }

    [ClientRpc]
    private void SendChatMessageClientRpc(string playerName, string message)
    {
        // A client that never pressed Return has no cached content yet.
        if (chatContent == null)
        {
            chatContent = GameObject.Find("Canvas/ChatPanel/Scroll View/Viewport/Content").GetComponent<RectTransform>();
        }

        GameObject chatText = Instantiate(chatTextPrefab, chatContent);
        TMP_Text chatLabel = chatText.GetComponent<TMP_Text>();
        // With rich text off, tags typed by players show as literal text.
        chatLabel.richText = false;
        chatLabel.text = playerName + ": " + message;
    }
}
