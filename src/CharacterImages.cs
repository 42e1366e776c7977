/*
 * A MonoBehaviour with no members; the battle scene adds it to CharacterImages.
 */
using UnityEngine;

public class CharacterImages : MonoBehaviour
{
}
