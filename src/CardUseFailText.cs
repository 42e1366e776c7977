/*
 * Shows a short message after a failed card use, then fades it out over two seconds while it
 * rises, and destroys it when the fade ends. The text component is cached in OnEnable, so TextOn
 * must be called after the object is enabled, and nothing moves until it is called.
 */
using UnityEngine;
using TMPro;

public class CardUseFailText : MonoBehaviour
{
    private Color textColor;
    private TextMeshProUGUI failText;
    private float alphaSpeed;
    private bool isTextOn = false;
    private RectTransform rectTransform;
    private void OnEnable()
    {
        failText = GetComponent<TextMeshProUGUI>();
        // The colour is cached once, and Update changes only its alpha on this copy before writing
        // it back.
        textColor = failText.color;
        rectTransform = GetComponent<RectTransform>();
    }
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if(isTextOn)
        {
            // At 0.5 alpha per second, starting from 1, the text fades for two seconds and rises
            // about 100 units in that time.
            textColor.a -= alphaSpeed * Time.deltaTime;
            failText.color = textColor;
            rectTransform.anchoredPosition += new Vector2(0, 50) * Time.deltaTime;
            if(textColor.a <= 0)
            {
                Destroy(gameObject);
            }
        }
    }

    public void TextOn(int textNum)
    {
        // Numbers 0 to 3 each pick a fixed message, and any other number falls back to a general
        // failure message.
        switch(textNum)
        {
            case 0:
                failText.text = "자원이 부족합니다!";
                break;
            case 1:
                failText.text = "플레이어의 턴이 아닙니다!";
                break;
            case 2:
                failText.text = "스킬을 시전 중입니다!";
                break;
            case 3:
                failText.text = "적절한 타겟이 아닙니다!";
                break;
            default:
                failText.text = "카드 사용 실패!";
                break;
        }
        textColor.a = 1f;
        alphaSpeed = .5f;
        isTextOn = true;
    }
}
