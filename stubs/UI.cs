// Stand-in for Unity UI (com.unity.ugui: UnityEngine.UI, UnityEngine.EventSystems, UnityEngine.Events)
// and TextMeshPro (TMPro): not Unity's. Components that hold what a player would see; nothing is drawn.
using UnityEngine;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        UnityAction listeners;
        public void AddListener(UnityAction call) => listeners += call;
        public void Invoke() => listeners?.Invoke();
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem
    {
        public static EventSystem current { get; } = new EventSystem();
        public GameObject currentSelectedGameObject;
    }
}

namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
        public RectTransform rectTransform => (RectTransform)transform;
    }

    public class Button : MonoBehaviour
    {
        public UnityEvent onClick = new UnityEvent();
    }
}

namespace TMPro
{
    public class TMP_Text : MonoBehaviour
    {
        public string text = "";
        public Color color = Color.white;
        public bool richText = true;
    }

    public class TextMeshProUGUI : TMP_Text { }

    public class TMP_InputField : MonoBehaviour
    {
        public string text = "";
        // Gives the field the keyboard focus; the host types into it (the example's "type").
        public void ActivateInputField() { }
    }
}
