using UnityEngine;

public class CardAnimationManager : MonoBehaviour
{
    [SerializeField]
    Transform card;                         //  애니메이션 적용할 카드
    Transform usedCardDeckObj;
    CardManager cardManager;
    Animator animator;


    // Start is called before the first frame update
    void Start()
    {
        // Fields are set only on objects tagged BattleCard; anywhere else PlayCardAnimation and
        // DestroyCard would find them unset.
        if (transform.CompareTag("BattleCard"))
        {
            cardManager = GameObject.Find("CardManager").GetComponent<CardManager>();
            usedCardDeckObj = GameObject.Find("Canvas/DeckUI/Used Deck").transform.Find("DeckBack");
            animator = card.GetComponent<Animator>();
        }
    }

    // 다 쓴 카드 태우기
    public void PlayCardAnimation()
    {
        animator.SetBool("Burn", true);
    }

    // 애니메이션 끝나면 부모 바꿈
    public void DestroyCard()
    {
        // The hand count drops before the card is moved and hidden, once per call.
        cardManager.currentHandCardNum--;

        // 낼때보다 맨 뒤로 보내거나 하면 카드 오류나서 살짝 조정, 손에 들고있는 카드 개수도 줄여줌
        card.gameObject.transform.parent = usedCardDeckObj;
        card.gameObject.SetActive(false);
    }
}
