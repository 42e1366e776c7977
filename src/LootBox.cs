/*
 * A MonoBehaviour with no members; the battle scene adds it to LootBox.
 */
using UnityEngine;

public class LootBox : MonoBehaviour
{
}
