/*
 * Pops up a damage number with a backing image, fades both out over two seconds while it rises,
 * and then destroys itself. OnEnable caches the image and the child "Text" label, and Start shows
 * the value, so damage has to be set before the first frame after the object is created.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class DamageText : MonoBehaviour
{
    private Color imageColor;
    private Color textColor;
    private Image damageImage;
    private TextMeshProUGUI damageText;
    private float alphaSpeed;
    private bool isDamageOn = false;
    private RectTransform rectTransform;

    /// <summary>
    /// Read once in Start; changing it later does not update the shown text.
    /// </summary>
    public int damage;
    private void OnEnable()
    {
        damageImage = GetComponent<Image>();
        damageText = transform.Find("Text").GetComponent<TextMeshProUGUI>();
        imageColor = damageImage.color;
        textColor = damageText.color;
        rectTransform = GetComponent<RectTransform>();
    }
    // Start is called before the first frame update
    void Start()
    {
        DamageTextOn();
    }

    // Update is called once per frame
    void Update()
    {
        if (isDamageOn)
        {
            // Both alphas fall by 0.5 per second from 1, so the popup lasts two seconds and drifts
            // up about 100 units.
            imageColor.a -= alphaSpeed * Time.deltaTime;
            textColor.a -= alphaSpeed * Time.deltaTime;
            damageImage.color = imageColor;
            damageText.color = textColor;
            rectTransform.anchoredPosition += new Vector2(0, 50) * Time.deltaTime;
            // Only the image alpha is checked, which works because both alphas start at 1 and fall
            // at the same rate.
            if (imageColor.a <= 0)
            {
                DestroyText();
            }
        }
    }

    void DamageTextOn()
    {
        damageText.text = damage.ToString();
        imageColor.a = 1f;
        textColor.a = 1f;
        alphaSpeed = .5f;
        isDamageOn = true;
    }

    public void DestroyText()
    {
        Destroy(gameObject);
    }
}
