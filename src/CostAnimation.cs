/*
 * Drives the cost gauge animation from the local player's cost value. Start picks, once, the
 * PlayerStat whose player number matches the local client id, and Update maps the cost to one of
 * five "Step" values on every frame.
 */
using UnityEngine;

public class CostAnimation : MonoBehaviour
{
    [SerializeField]
    private Animator animator;
    [SerializeField]
    private BattleStateManager battleStateManager;

    private PlayerStat playerStat;
    // Start is called before the first frame update
    void Start()
    {
        foreach (PlayerStat playerData in FindObjectsByType<PlayerStat>(FindObjectsSortMode.None))
        {
            // If no PlayerStat matches when Start runs, playerStat stays null and Update does
            // nothing from then on.
            if ((int)battleStateManager.NetworkManager.LocalClientId == playerData.playerNumber.Value)
            {
                playerStat = playerData;
                return;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        if(playerStat == null)
        {
            return;
        }
        // The cost bands give steps 9+ → 4, 6–8 → 3, 3–5 → 2, 1–2 → 1 and 0 or less → 0; for
        // example, a cost of 7 gives step 3.
        if(playerStat.playerCostNum.Value > 8)
        {
            animator.SetInteger("Step", 4);
        }
        else if(playerStat.playerCostNum.Value > 5)
        {
            animator.SetInteger("Step", 3);
        }
        else if (playerStat.playerCostNum.Value > 2)
        {
            animator.SetInteger("Step", 2);
        }
        else if (playerStat.playerCostNum.Value > 0)
        {
            animator.SetInteger("Step", 1);
        }
        else
        {
            animator.SetInteger("Step", 0);
        }
    }
}
