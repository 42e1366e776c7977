/*
 * Drives the lobby connection UI. It copies the join code to the system clipboard and swaps the
 * pre-join UI for the name panel when a connection succeeds or fails. It also lets the local
 * player rename themselves: the rename button sends the input text and the local client id to
 * PlayerNameValueChangeServerRpc. Once PlayerNameChangeButtonSetting has subscribed to the local
 * PlayerStat's playerName, each change of that network variable shows in the label and clears the
 * input field.
 */
using TMPro;
using Unity.Netcode;
using UnityEngine;
using UnityEngine.UI;

public partial class PlayerConnectionManager : NetworkBehaviour
{
    [SerializeField] TextMeshProUGUI JoinCodeText;
    [SerializeField] GameObject[] uiToDisableOnJoin;
    [SerializeField] Sprite checkInactiveSprite;
    [SerializeField] TextMeshProUGUI PlayerNameInputText;
    GameObject PlayerNameInputTextObj;
    /// <summary>
    /// Set only once the local PlayerStat is found. This prevents a second subscription, and a call
    /// made before that object exists can be repeated.
    /// </summary>
    bool buttonSettingBool;
    
    void Start()
    {
        PlayerNameInputTextObj = GameObject.Find("Canvas").transform.Find("PlayerNameInputText").gameObject;

        PlayerNameInputTextObj.transform.Find("PlayerNameChangeButton").GetComponent<Button>().onClick.AddListener(PlayerNameChangeButton);

    }
    /// <summary>
    /// Until this finds the local player's PlayerStat, no handler is attached and name changes are
    /// not displayed.
    /// </summary>
    public void PlayerNameChangeButtonSetting()
    {
        if (!buttonSettingBool)
        {
            foreach (PlayerStat p in Object.FindObjectsByType<PlayerStat>(FindObjectsSortMode.None))
            {
                if (p.OwnerClientId == NetworkManager.Singleton.LocalClientId)
                {
                    p.playerName.OnValueChanged += OnPlayerNameChanged;
                    buttonSettingBool = true;
                    break;
                }
            }
        }
    }
    void PlayerNameChangeButton()
    {
        string str = PlayerNameInputTextObj.transform.Find("PlayerNameInputField").GetComponent<TMP_InputField>().text;
        PlayerNameValueChangeServerRpc(str,NetworkManager.Singleton.LocalClientId);

    }

    /// <summary>
    /// The label shows newValue, and the input field is emptied for the next entry.
    /// </summary>
    public void OnPlayerNameChanged(Unity.Collections.FixedString32Bytes oldValue, Unity.Collections.FixedString32Bytes newValue)
    {
        PlayerNameInputTextObj.GetComponent<TextMeshProUGUI>().text = newValue.ToString();
        PlayerNameInputTextObj.transform.Find("PlayerNameInputField").GetComponent<TMP_InputField>().text = "";
    }
    public void CopyJoinCodeButton()
    {
        CopyJoinCode(JoinCodeText.text);
    }


    private void CopyJoinCode(string str)
    {
        GUIUtility.systemCopyBuffer = str;
    }
    public void ConnectionUIUpdate(bool connectionSuccess)
    {
        if (connectionSuccess)
        {
            foreach (GameObject uiObj in uiToDisableOnJoin)
            {
                if (uiObj != null)
                {
                    uiObj.SetActive(false);
                }
            }
            PlayerNameInputTextObj.SetActive(true);
            
        }
        else if(!connectionSuccess)
        {
            // On failure, every connection check is reset to the inactive sprite with the text
            // "-".
            GameObject connectionCheckUIObj = GameObject.Find("Canvas").transform.Find("ConnectionCheckUI").gameObject;

            for (int i = 0; i < connectionCheckUIObj.transform.childCount; i++)
            {
                connectionCheckUIObj.transform.GetChild(i).GetComponent<Image>().sprite = checkInactiveSprite;
                connectionCheckUIObj.transform.GetChild(i).transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = "-";
            }

            foreach (GameObject uiObj in uiToDisableOnJoin)
            {
                if (uiObj != null)
                {
                    uiObj.SetActive(true);
                }
            }
            // The label text is restored to its default before the name panel is hidden again.
            PlayerNameInputText.text = "Player Name";
            PlayerNameInputText.gameObject.SetActive(false);
            PlayerNameInputTextObj.SetActive(false);


        }
    }
}
