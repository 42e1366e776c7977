/*
 * The relay side of the lobby. CreateRoom signs in, reserves a relay allocation for three other
 * players, shows its join code and starts as host. JoinRoom signs in, joins by the typed code and
 * starts as client. Both point the UnityTransport at the allocation over DTLS before starting,
 * then update the connection UI.
 */
using System.Threading.Tasks;
using TMPro;
using Unity.Netcode;
using Unity.Netcode.Transports.UTP;
using Unity.Networking.Transport.Relay;
using Unity.Services.Authentication;
using Unity.Services.Core;
using Unity.Services.Relay;
using Unity.Services.Relay.Models;
using UnityEngine;

public partial class PlayerConnectionManager
{
    [SerializeField] TMP_InputField joinCodeInputField;
    const int maxOtherPlayers = 3;

    // 방 만들기 (호스트)
    public async void CreateRoom()
    {
        await SignIn();
        Allocation allocation = await RelayService.Instance.CreateAllocationAsync(maxOtherPlayers);
        JoinCodeText.text = await RelayService.Instance.GetJoinCodeAsync(allocation.AllocationId);
        NetworkManager.Singleton.GetComponent<UnityTransport>().SetRelayServerData(new RelayServerData(allocation, "dtls"));
        NetworkManager.Singleton.StartHost();
        ConnectionUIUpdate(true);
        PlayerNameChangeButtonSetting();
    }

    // 참가 코드로 방 들어가기
    public async void JoinRoom()
    {
        try
        {
            await SignIn();
            JoinAllocation allocation = await RelayService.Instance.JoinAllocationAsync(joinCodeInputField.text);
            NetworkManager.Singleton.GetComponent<UnityTransport>().SetRelayServerData(new RelayServerData(allocation, "dtls"));
            NetworkManager.Singleton.StartClient();
            ConnectionUIUpdate(true);
            PlayerNameChangeButtonSetting();
        }
        catch (RelayServiceException e)
        {
            // Only RelayServiceException is caught; on one, the connection UI is set back with
            // ConnectionUIUpdate(false).
            Debug.Log(e.Message);
            ConnectionUIUpdate(false);
        }
    }

    async Task SignIn()
    {
        await UnityServices.InitializeAsync();
        // InitializeAsync runs on every call, but the anonymous sign-in happens only while not
        // signed in.
        if (!AuthenticationService.Instance.IsSignedIn)
        {
            await AuthenticationService.Instance.SignInAnonymouslyAsync();
        }
    }

    [ServerRpc(RequireOwnership = false)]
    void PlayerNameValueChangeServerRpc(string playerName, ulong clientId)
    {
        foreach (PlayerStat p in Object.FindObjectsByType<PlayerStat>(FindObjectsSortMode.None))
        {
            // Stops at the first PlayerStat owned by clientId; when none matches, no name changes.
            if (p.OwnerClientId == clientId)
            {
                p.playerName.Value = playerName;
                break;
            }
        }
    }
}
