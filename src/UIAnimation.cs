/*
 * UIObjectsActive activates every sibling of this object, including itself.
 */
using UnityEngine;


public class UIAnimation : MonoBehaviour
{
    public void UIObjectsActive()
    {
        for (int i = 0; i < transform.parent.childCount; i++)
        {
            transform.parent.GetChild(i).gameObject.SetActive(true);
        }
    }
}
