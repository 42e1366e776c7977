/*
 * Dresses and animates the battle characters under the Players object. Each equipment value on a
 * PlayerStat is an index into spriteLibrary, and 9999 means the slot is empty. An empty slot gets
 * a fixed library (101 for the hat, 102 for either hand, 103 for armor) and its SpriteRenderer
 * sprite is cleared. BattleStartPlayerAnimationSetting applies all four slots for every player,
 * BattlePlayerItemAnimationChange updates one slot, and BattlePlayerAnimationChange sets one
 * action on a character. All three rely on the child paths Character/Armor/Head/Hat,
 * Character/Left, Character/Right and Character/Armor.
 */
using UnityEngine;
using Unity.Netcode;
using UnityEngine.U2D.Animation;
using Unity.Collections;


public class PlayerAnimationManager : NetworkBehaviour
{
    /// <summary>
    /// Item values and the fixed indices 101 to 103 index this array directly, so it needs at least
    /// 104 entries and every item number used must be below its length.
    /// </summary>
    public SpriteLibraryAsset[] spriteLibrary;

    public void BattleStartPlayerAnimationSetting()
    {
        GameObject playerObjParent = GameObject.Find("Players");

        PlayerStat[] player = Object.FindObjectsByType<PlayerStat>(FindObjectsSortMode.None);

        // Sorting by OwnerClientId maps the i-th player to the i-th child of Players. For example,
        // owners 2, 0, 1 returned in that order still fill children 0, 1, 2 with owners 0, 1, 2.
        System.Array.Sort(player, (a, b) => a.OwnerClientId.CompareTo(b.OwnerClientId));

        int i = 0;
        foreach (PlayerStat p in player)
        {
            // Any value other than 9999 is used directly as the library index.
            if(p.hatItem.Value != 9999)
            {
                playerObjParent.transform.GetChild(i).Find("Character").Find("Armor").Find("Head").Find("Hat").GetComponent<SpriteLibrary>().spriteLibraryAsset = spriteLibrary[p.hatItem.Value];
            }
            else
            {
                GameObject hatNullObj = playerObjParent.transform.GetChild(i).Find("Character").Find("Armor").Find("Head").Find("Hat").gameObject;
                hatNullObj.GetComponent<SpriteLibrary>().spriteLibraryAsset = spriteLibrary[101];
                // The SpriteRenderer's sprite is cleared after the library is assigned, so the
                // empty part is drawn without a sprite.
                hatNullObj.GetComponent<SpriteRenderer>().sprite = null;
            }

            if(p.leftItem.Value != 9999)
            {
                playerObjParent.transform.GetChild(i).Find("Character").Find("Left").GetComponent<SpriteLibrary>().spriteLibraryAsset = spriteLibrary[p.leftItem.Value];
            }
            else
            {
                GameObject leftNullObj = playerObjParent.transform.GetChild(i).Find("Character").Find("Left").gameObject;
                // Both hands use library 102 when empty.
                leftNullObj.GetComponent<SpriteLibrary>().spriteLibraryAsset = spriteLibrary[102];
                leftNullObj.GetComponent<SpriteRenderer>().sprite = null;
            }

            if(p.rightItem.Value != 9999)
            {
                playerObjParent.transform.GetChild(i).Find("Character").Find("Right").GetComponent<SpriteLibrary>().spriteLibraryAsset = spriteLibrary[p.rightItem.Value];
            }
            else
            {
                GameObject rightNullObj = playerObjParent.transform.GetChild(i).Find("Character").Find("Right").gameObject;
                rightNullObj.GetComponent<SpriteLibrary>().spriteLibraryAsset = spriteLibrary[102];
                rightNullObj.GetComponent<SpriteRenderer>().sprite = null;
            }

            if(p.armorItem.Value != 9999)
            {
                playerObjParent.transform.GetChild(i).Find("Character").Find("Armor").GetComponent<SpriteLibrary>().spriteLibraryAsset = spriteLibrary[p.armorItem.Value];
            }
            else
            {
                GameObject armorNullObj = playerObjParent.transform.GetChild(i).Find("Character").Find("Armor").gameObject;
                armorNullObj.GetComponent<SpriteLibrary>().spriteLibraryAsset = spriteLibrary[103];
                armorNullObj.GetComponent<SpriteRenderer>().sprite = null;
            }
            // i advances once per player, not per slot, so the child index always equals the sort
            // position.
            i++;

        }
    }

    /// <summary>
    /// part selects the slot (0 hat, 1 left hand, 2 right hand, 3 armor), and changeItemNum is a
    /// library index or 9999 for empty.
    /// </summary>
    public void BattlePlayerItemAnimationChange(int playerNum, int part, int changeItemNum)
    {
        GameObject playerObjParent = GameObject.Find("Players");
        foreach (PlayerStat p in Object.FindObjectsByType<PlayerStat>(FindObjectsSortMode.None))
        {
            // The loop only checks that some PlayerStat holds this number. The child changed is
            // GetChild(playerNum), so player numbers must line up with the child order of Players.
            // If nothing matches, nothing changes.
            if (p.playerNumber.Value == playerNum)
            {
                switch (part)
                {
                    case 0:
                        if (changeItemNum != 9999)
                        {
                            playerObjParent.transform.GetChild(playerNum).Find("Character").Find("Armor").Find("Head").Find("Hat").GetComponent<SpriteLibrary>().spriteLibraryAsset = spriteLibrary[changeItemNum];
                        }
                        else
                        {
                            GameObject hatNullObj = playerObjParent.transform.GetChild(playerNum).Find("Character").Find("Armor").Find("Head").Find("Hat").gameObject;
                            hatNullObj.GetComponent<SpriteLibrary>().spriteLibraryAsset = spriteLibrary[101];
                            hatNullObj.GetComponent<SpriteRenderer>().sprite = null;
                        }
                        break;
                        
                    case 1:
                        if (changeItemNum != 9999)
                        {
                            playerObjParent.transform.GetChild(playerNum).Find("Character").Find("Left").GetComponent<SpriteLibrary>().spriteLibraryAsset = spriteLibrary[changeItemNum];
                        }
                        else
                        {
                            GameObject leftNullObj = playerObjParent.transform.GetChild(playerNum).Find("Character").Find("Left").gameObject;
                            leftNullObj.GetComponent<SpriteLibrary>().spriteLibraryAsset = spriteLibrary[102];
                            leftNullObj.GetComponent<SpriteRenderer>().sprite = null;
                        }
                        break;
                    case 2:
                        if (changeItemNum != 9999)
                        {
                            playerObjParent.transform.GetChild(playerNum).Find("Character").Find("Right").GetComponent<SpriteLibrary>().spriteLibraryAsset = spriteLibrary[changeItemNum];
                        }
                        else
                        {
                            GameObject rightNullObj = playerObjParent.transform.GetChild(playerNum).Find("Character").Find("Right").gameObject;
                            rightNullObj.GetComponent<SpriteLibrary>().spriteLibraryAsset = spriteLibrary[102];
                            rightNullObj.GetComponent<SpriteRenderer>().sprite = null;
                        }
                        break;
                    case 3:
                        if (changeItemNum != 9999)
                        {
                            playerObjParent.transform.GetChild(playerNum).Find("Character").Find("Armor").GetComponent<SpriteLibrary>().spriteLibraryAsset = spriteLibrary[changeItemNum];
                        }
                        else
                        {
                            GameObject armorNullObj = playerObjParent.transform.GetChild(playerNum).Find("Character").Find("Armor").gameObject;
                            armorNullObj.GetComponent<SpriteLibrary>().spriteLibraryAsset = spriteLibrary[103];
                            armorNullObj.GetComponent<SpriteRenderer>().sprite = null;
                        }
                        break;
                }
                // Returns after the first match. A part outside 0 to 3 returns without any change.
                return;
            }
        }
    }

    /// <summary>
    /// Writes the same Action value to the hat, head, both hands and armor animators so that every
    /// layer of the character plays one action together.
    /// </summary>
    public void BattlePlayerAnimationChange(int playerNum,int action)
    {
        GameObject playerObjParent = GameObject.Find("Players");
        foreach (PlayerStat p in Object.FindObjectsByType<PlayerStat>(FindObjectsSortMode.None))
        {
            if (p.playerNumber.Value == playerNum)
            {
                playerObjParent.transform.GetChild(playerNum).Find("Character").Find("Armor").Find("Head").Find("Hat").GetComponent<Animator>().SetInteger("Action",action);
                playerObjParent.transform.GetChild(playerNum).Find("Character").Find("Armor").Find("Head").GetComponent<Animator>().SetInteger("Action",action);
                playerObjParent.transform.GetChild(playerNum).Find("Character").Find("Left").GetComponent<Animator>().SetInteger("Action", action);
                playerObjParent.transform.GetChild(playerNum).Find("Character").Find("Right").GetComponent<Animator>().SetInteger("Action", action);
                playerObjParent.transform.GetChild(playerNum).Find("Character").Find("Armor").GetComponent<Animator>().SetInteger("Action",action);
                return;
            }
        }
    }

}
