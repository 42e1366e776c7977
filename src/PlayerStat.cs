/*
 * The networked stats of one player object, held in NetworkVariables that the server writes. On
 * spawn, the owner's copy becomes Instance and the server numbers the player by its client id:
 * client 2 becomes playerNumber 2 named "Player 2". Wear changes go through a server RPC that sets
 * the slot, then tells each client to redress the battle character where one exists.
 */
using Unity.Collections;
using Unity.Netcode;

public class PlayerStat : NetworkBehaviour
{
    public static PlayerStat Instance;  // 내 플레이어

    public NetworkVariable<int> playerNumber = new NetworkVariable<int>();
    public NetworkVariable<FixedString32Bytes> playerName = new NetworkVariable<FixedString32Bytes>();
    public NetworkVariable<int> playerJobNum = new NetworkVariable<int>();
    public NetworkVariable<int> playerCostNum = new NetworkVariable<int>();
    public NetworkVariable<int> currentTargetNumber = new NetworkVariable<int>();

    // 장비 카드 번호 (9999 - 없음)
    public NetworkVariable<int> hatItem = new NetworkVariable<int>(9999);
    public NetworkVariable<int> leftItem = new NetworkVariable<int>(9999);
    public NetworkVariable<int> rightItem = new NetworkVariable<int>(9999);
    public NetworkVariable<int> armorItem = new NetworkVariable<int>(9999);

    public override void OnNetworkSpawn()
    {
        if (IsOwner)
        {
            Instance = this;
        }
        // 서버에서 플레이어 번호와 기본 이름 지정
        if (IsServer)
        {
            playerNumber.Value = (int)OwnerClientId;
            playerName.Value = "Player " + OwnerClientId;
        }
    }

    /// <summary>
    /// Without RequireOwnership = false, only the owner of this player may call it.
    /// </summary>
    [ServerRpc]
    public void PlayerJobChoiceServerRpc(int jobNum)
    {
        playerJobNum.Value = jobNum;
    }

    // 0 - 모자 / 1 - 왼손 / 2 - 오른손 / 3 - 갑옷
    [ServerRpc]
    public void PlayerWearItemChangeServerRpc(int itemType, int itemCardNum)
    {
        // An itemType outside 0 to 3 sets no slot but still sends the client RPC.
        switch (itemType)
        {
            case 0:
                hatItem.Value = itemCardNum;
                break;
            case 1:
                leftItem.Value = itemCardNum;
                break;
            case 2:
                rightItem.Value = itemCardNum;
                break;
            case 3:
                armorItem.Value = itemCardNum;
                break;
        }
        PlayerWearItemChangeClientRpc(itemType, itemCardNum);
    }

    // 전투 중이면 캐릭터 장비 모습도 바꿈
    [ClientRpc]
    private void PlayerWearItemChangeClientRpc(int itemType, int itemCardNum)
    {
        // Of the scenes built here, only SampleScene has one, so elsewhere only the stored item
        // changes.
        PlayerAnimationManager playerAnimationManager = FindAnyObjectByType<PlayerAnimationManager>();
        if (playerAnimationManager != null)
        {
            playerAnimationManager.BattlePlayerItemAnimationChange(playerNumber.Value, itemType, itemCardNum);
        }
    }
}
