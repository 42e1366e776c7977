/*
 * A NetworkBehaviour that declares no members of its own.
 */
using Unity.Netcode;

public class NetworkBattlePlayer : NetworkBehaviour
{
}
