using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Card definitions are lists filled in the inspector. The object persists across scenes so every
/// scene reads the same lists.
/// </summary>
public class CardData : MonoBehaviour
{
    public GameObject cardPrefab;
    public int jobNum; // 직업 번호

    [Header("장비 카드 정보")]
    public List<WearCard> wearItemCardData;
    [Header("스킬 카드 정보")]
    public List<JobSkillCard> warriorSkillCardData;
    public List<JobSkillCard> thiefSkillCardData;
    public List<JobSkillCard> wizardCardData;

    private void Start()
    {
        // 모든 씬에서 카드 데이터는 필요해서
        DontDestroyOnLoad(gameObject);
    }

    // 스킬카드 데이터
    [System.Serializable]
    public struct JobSkillCard
    {
        public string cardName; // 카드 이름
        public int number;  // 인덱스 번호
        public Sprite sprite;   // 그림
        public int effectNum;   // 효과 번호
        /// <summary>
        /// Both codes are plain ints, so values outside the tooltip ranges are not rejected here.
        /// </summary>
        [Tooltip("0 - 없음 / 1 - 충격 / 2 - 관통 / 3 - 이중 / 4 - 광역")]
        public int plusEffectnum;   // 추가효과 번호

        public int cost;    // 코스트 개수
        public bool isLimits;   // 포션과 에테르 제한 유무
        public string effectText;   // 카드 내용 텍스트
        [Tooltip("0 - 공격 / 1 - 방어 / 2 - 치유 / 3 - 특수")]
        public int type;  // 스킬 타입 (공격, 방어, 치유, 특수)
        public float delayTime; // 딜레이 시간
    }

    // 장비카드 데이터
    [System.Serializable]
    public struct WearCard
    {
        public int number;  // 인덱스 번호
        public Sprite sprite;   // 그림
        public Sprite jobSprite;    // 직업 그림
        public string cardName; // 카드 이름
        public string cardEffect;   // 카드 내용 텍스트

        public int cardAttackNum;   // 카드 공격력(고정)
        public int cardDefenceNum;  // 카드 방어력(고정)
        public int cardSpeedNum;    // 카드 스피드(고정)

        public bool useTwoHand;  // 양손카드 유무
        public int partNum;  // 장비 파츠 번호
    }
}
