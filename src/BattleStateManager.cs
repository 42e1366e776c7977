/*
 * Two server-to-client RPC pairs, each callable by any client since ownership is not required. The
 * first starts a fade-out on every client. The second resets each client's battle deck and player
 * buttons and shows the battle start button again. Instance is the last one woken.
 */
using Unity.Netcode;
using UnityEngine;

public class BattleStateManager : NetworkBehaviour
{
    public static BattleStateManager Instance;

    [SerializeField]
    private FadeInOut fadeInOut;
    [SerializeField]
    private CardManager cardManager;
    [SerializeField]
    private TurnUIController turnUIController;

    private void Awake()
    {
        Instance = this;
    }

    // 다음 스테이지 (페이드 아웃 후 NextStageSettingServerRpc)
    [ServerRpc(RequireOwnership = false)]
    public void NextStageServerRpc()
    {
        NextStageClientRpc();
    }

    [ClientRpc]
    private void NextStageClientRpc()
    {
        fadeInOut.StartFadeOut(false);
    }

    // 화면이 다 가려지면 다음 스테이지 세팅
    [ServerRpc(RequireOwnership = false)]
    public void NextStageSettingServerRpc()
    {
        NextStageSettingClientRpc();
    }

    [ClientRpc]
    private void NextStageSettingClientRpc()
    {
        cardManager.BattleDeckReset();
        turnUIController.PlayerButtonUpdate(false);
        turnUIController.battleStartButton.SetActive(true);
    }
}
