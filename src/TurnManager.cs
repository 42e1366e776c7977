/*
 * Drives turns on all clients. Starting a battle sets up cards and player animations on every
 * client, then begins a turn. Ending a turn, from any client, waits one frame on the server and
 * then begins the next turn everywhere: the turn UI updates, player buttons come back and a new
 * hand is drawn.
 */
using System.Collections;
using Unity.Netcode;
using UnityEngine;

public class TurnManager : NetworkBehaviour
{
    [SerializeField]
    private CardManager cardManager;
    [SerializeField]
    private TurnUIController turnUIController;
    [SerializeField]
    private PlayerAnimationManager playerAnimationManager;

    // 전투 시작
    [ServerRpc(RequireOwnership = false)]
    public void StartBattleServerRpc()
    {
        StartBattleClientRpc();
    }

    [ClientRpc]
    private void StartBattleClientRpc()
    {
        cardManager.BattleStartSetting();
        playerAnimationManager.BattleStartPlayerAnimationSetting();
        TurnStartClientRpc();
    }

    // 턴 종료 버튼
    public void TurnEnd()
    {
        TurnEndServerRpc();
    }

    [ServerRpc(RequireOwnership = false)]
    private void TurnEndServerRpc()
    {
        StartCoroutine(NextTurnCoroutine());
    }

    // 턴 종료 처리가 끝난 다음 프레임에 다음 턴 시작
    IEnumerator NextTurnCoroutine()
    {
        yield return null;
        TurnStartClientRpc();
    }

    [ClientRpc]
    private void TurnStartClientRpc()
    {
        turnUIController.TurnUIUpdate();
        turnUIController.PlayerButtonUpdate(true);
        cardManager.NewTurnStartDraw();
    }
}
