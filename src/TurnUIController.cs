using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// Scene objects are found by name and type in OnEnable. If Canvas/TurnEndButton,
/// BattleStateManager or CharacterImages is absent, the lookup throws there.
/// </summary>
public class TurnUIController : MonoBehaviour
{
    public Button turnEndButton; // 턴 종료 버튼
    List<GameObject> turnUIList = new List<GameObject>();

    private CharacterImages characterImages;
    [SerializeField]
    private AnimationCurve animationCurve;
    private float curTime = 0;
    private bool isStartCurve = false;

    //턴 시작 bgm
    [SerializeField]
    private AudioSource turnStartBGM;

    // 턴 매니저 스크립트
    private TurnManager turnManager;
    private BattleStateManager battleStateManager;

    //게임 스타트 버튼
    public GameObject battleStartButton;
    [SerializeField]
    private LootBox loot;
    [SerializeField]
    // 페이드 인 아웃
    private FadeInOut fadeInOut;

    private void OnEnable()
    {
        turnManager = FindAnyObjectByType<TurnManager>();
        battleStateManager = GameObject.Find("BattleStateManager").GetComponent<BattleStateManager>();

        turnEndButton = GameObject.Find("Canvas").transform.Find("TurnEndButton").GetComponent<Button>();
        // 버튼 클릭시 바뀔 함수들
        turnEndButton.onClick.AddListener(turnManager.TurnEnd);
        turnEndButton.onClick.AddListener(TurnEndButtonUpdate);

        characterImages = GameObject.Find("CharacterImages").GetComponent<CharacterImages>();
    }

    // 다음 스테이지 버튼 클릭
    public void NextStageButton()
    {
        battleStateManager.NextStageServerRpc();
    }

    // 전투 시작 버튼 클릭
    public void BattleStart()
    {
        turnManager.StartBattleServerRpc();
        // The start request only goes to the server; the button is hidden locally right away.
        battleStartButton.SetActive(false);
    }

    // 턴이 바뀔 때 버튼을 껐다 켰다
    public void PlayerButtonUpdate(bool isPlayerTurn)
    {
        if (isPlayerTurn)
        {
            turnEndButton.gameObject.SetActive(true);
        }
        else
        {
            turnEndButton.gameObject.SetActive(false);
        }
    }

    // 턴 시작이나 다음스테이지 (+마을)일때 버튼, 턴 표시를 갱신
    public void TurnUIUpdate()
    {
        // Turn starts and stage changes always hide the start button so it cannot be pressed again
        // mid-battle.
        if (battleStartButton.activeSelf)
        {
            battleStartButton.SetActive(false);
        }

        foreach (var UI in turnUIList)
        {
            UI.SetActive(false);
        }
    }

    private void Update()
    {
        if (isStartCurve)
        {
            if (curTime >= 1f)
            {
                curTime = 0;
                isStartCurve = false;
            }

            curTime += Time.deltaTime;
            animationCurve.Evaluate(curTime);
        }
    }

    // 턴 종료 버튼 누르면 버튼 끄기
    void TurnEndButtonUpdate()
    {
        turnEndButton.gameObject.SetActive(false);
    }

    // 제 자리로(마을로) 가는 버튼 클릭
    public void GameOverReturnButton()
    {
        fadeInOut.StartFadeOut(true);
    }
}
