/*
 * Plays attack feedback for the local player when an action animation ends. Start caches the
 * animator, the sound manager, the camera shake, the Enemys container and the PlayerStat whose
 * playerNumber equals this client's id. An animation event then calls ActionEnd with an action
 * type.
 */
using UnityEngine;



public class PlayerAnimation : MonoBehaviour
{
    Animator animator;
    SoundManager soundManager;

    CameraShake cameraShake;
    PlayerStat playerStat;
    Transform enemyObjParent;
    private void Start()
    {
        animator = GetComponent<Animator>();
        soundManager = GameObject.Find("SoundManager").GetComponent<SoundManager>();
        cameraShake = GameObject.Find("Canvas").transform.Find("ShakeRoot").GetComponent<CameraShake>();

        foreach (PlayerStat stat in Object.FindObjectsByType<PlayerStat>(FindObjectsSortMode.None))
        {
            // If no PlayerStat matches, playerStat stays null.
            if(stat.playerNumber.Value == (int)BattleStateManager.Instance.NetworkManager.LocalClientId)
            {
                playerStat = stat;
                break;
            }
        }

        enemyObjParent = GameObject.Find("Canvas").transform.Find("Enemys").transform;
    }

    public void ActionEnd(int actionType)
    {
        switch (actionType)
        {
            case 0:
                soundManager.PlaySound(3);
                cameraShake.ShakeCamera(0.2f, 20);
                // The enemy is picked by child index from currentTargetNumber, so children of
                // Enemys must be ordered by target number.
                enemyObjParent.GetChild(playerStat.currentTargetNumber.Value).Find("Effect").GetComponent<Animator>().SetInteger("Effect", 0);
                break;
            case 1:
                soundManager.PlaySound(4);
                break;
            case 2:
                soundManager.PlaySound(5);
                break;
            case 3:
                soundManager.PlaySound(6);
                break;

        }

        // Every action type, including unlisted ones, resets Action to -1.
        animator.SetInteger("Action", -1);
    }
    
}
