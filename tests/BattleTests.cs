using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.U2D.Animation;
using Xunit;

public class BattleTests
{
    static CardManager Cards => Play.At<CardManager>("CardManager");
    static Transform BattleDeck => Play.At("Canvas/DeckUI/BattleDeck").transform;
    static Transform UsedDeck => Play.At("Canvas/DeckUI/Used Deck/DeckBack").transform;
    static CardAnimationManager[] Hand => Object.FindObjectsByType<CardAnimationManager>(FindObjectsSortMode.None).Where(card => card.CompareTag("BattleCard")).ToArray();

    static void StartBattle()
    {
        Play.Battle();
        Play.Run("click Canvas/BattleStartButton", "wait 2");
    }

    [Fact]
    public void BattleStartCopiesSkillDeckAndDrawsFive()
    {
        StartBattle();
        Assert.Equal(5, BattleDeck.childCount);
        Assert.Equal(5, Hand.Length);
        Assert.Equal(5, Cards.currentHandCardNum);
        Assert.True(Play.At("Canvas/TurnEndButton").activeSelf);
        Assert.False(Play.At("Canvas/BattleStartButton").activeSelf);
        Assert.Equal("library101", Play.At<SpriteLibrary>("Players/Player0/Character/Armor/Head/Hat").spriteLibraryAsset.name);
    }

    [Fact]
    public void TurnEndDrawsToTenAndRefillsFromUsedDeck()
    {
        StartBattle();
        Play.Run("click Canvas/TurnEndButton", "wait 2", "click Canvas/TurnEndButton", "wait 2");
        Assert.Equal(10, Cards.currentHandCardNum);
        Assert.Equal(0, BattleDeck.childCount);

        foreach (CardAnimationManager card in Hand.Take(3))
        {
            card.DestroyCard();
        }
        Assert.Equal(3, UsedDeck.childCount);
        Play.Run("click Canvas/TurnEndButton", "wait 3");
        Assert.Equal(10, Cards.currentHandCardNum);
        Assert.Equal(10, Hand.Length);
        Assert.Equal(0, UsedDeck.childCount);
    }

    [Fact]
    public void UsedCardBurnsIntoUsedDeck()
    {
        StartBattle();
        CardAnimationManager card = Hand[0];
        card.PlayCardAnimation();
        Assert.Equal(true, card.GetComponent<Animator>().values["Burn"]);
        card.DestroyCard();
        Assert.Same(UsedDeck, card.transform.parent);
        Assert.False(card.gameObject.activeSelf);
        Assert.Equal(4, Cards.currentHandCardNum);
        Play.Run("wait 0.1");
        Assert.Equal("1", Play.Text("Canvas/DeckUI/Used Deck/Count"));
    }

    [Fact]
    public void AnotherPlayersCardShowsThatJobsCard()
    {
        Play.Battle();
        Play.Run("call Canvas/AnotherPlayerUseCardAlarm CardDataChange 1 2");
        Assert.True(Play.At("Canvas/AnotherPlayerUseCardAlarm").activeSelf);
        Assert.Equal("skill2_1", Play.At<UnityEngine.UI.Image>("Canvas/AnotherPlayerUseCardAlarm/Art").sprite.name);
        Assert.Equal("마법사 스킬 1", Play.Text("Canvas/AnotherPlayerUseCardAlarm/Name"));
        Assert.Equal("적에게 <color=red>충격</color> 피해 5", Play.Text("Canvas/AnotherPlayerUseCardAlarm/Effect"));
    }

    [Theory]
    [InlineData(1, "플레이어의 턴이 아닙니다!")]
    [InlineData(9, "카드 사용 실패!")]
    public void CardUseFailTextShowsMessageAndFades(int textNum, string message)
    {
        Play.Battle();
        GameObject text = Object.Instantiate(Scenes.Prefabs["CardUseFailText"], Play.At("Canvas").transform);
        text.GetComponent<CardUseFailText>().TextOn(textNum);
        Play.Run("wait 1");
        Assert.Equal(message, text.GetComponent<TMP_Text>().text);
        Assert.True(((RectTransform)text.transform).anchoredPosition.y > 0);
        Play.Run("wait 1.2");
        Assert.True(text == null);
    }

    [Fact]
    public void DamageTextShowsDamageAndFades()
    {
        Play.Battle();
        GameObject damage = Object.Instantiate(Scenes.Prefabs["DamageText"], Play.At("Canvas").transform);
        damage.GetComponent<DamageText>().damage = 12;
        Play.Run("wait 1");
        Assert.Equal("12", damage.transform.Find("Text").GetComponent<TMP_Text>().text);
        Play.Run("wait 1.2");
        Assert.True(damage == null);
    }

    [Fact]
    public void CostGaugeStepsWithLocalPlayersCost()
    {
        Play.Battle();
        foreach ((int cost, int step) in new[] { (0, 0), (3, 2), (9, 4) })
        {
            PlayerStat.Instance.playerCostNum.Value = cost;
            Play.Run("wait 0.1");
            Assert.Equal(step, Play.At<Animator>("Canvas/CostGauge").values["Step"]);
        }
    }

    [Fact]
    public void PlayerActionAnimatesAndEndsWithEffect()
    {
        Play.Battle();
        Play.Run("call PlayerAnimationManager BattlePlayerAnimationChange 0 0");
        foreach (string part in new[] { "Armor", "Armor/Head", "Armor/Head/Hat", "Left", "Right" })
        {
            Assert.Equal(0, Play.At<Animator>("Players/Player0/Character/" + part).values["Action"]);
        }
        Play.Run("call Players/Player0/Character/Armor ActionEnd 0");
        Assert.NotEqual(Vector3.zero, Play.At("Canvas/ShakeRoot").transform.localPosition);
        Assert.Equal("sound3", Play.At<AudioSource>("SoundManager").clip.name);
        Assert.Equal(0, Play.At<Animator>("Canvas/Enemys/Enemy0/Effect").values["Effect"]);
        Assert.Equal(-1, Play.At<Animator>("Players/Player0/Character/Armor").values["Action"]);
        Play.Run("wait 0.3");
        Assert.Equal(Vector3.zero, Play.At("Canvas/ShakeRoot").transform.localPosition);
    }

    [Fact]
    public void WearingItemInBattleChangesSprite()
    {
        Play.Battle();
        Play.Run("call Canvas/PlayerOwnUI PlayerWearItemChange 2 7");
        Assert.Equal("library7", Play.At<SpriteLibrary>("Players/Player0/Character/Right").spriteLibraryAsset.name);
        Play.Run("call Canvas/PlayerOwnUI PlayerWearItemChange 2 9999");
        Assert.Equal("library102", Play.At<SpriteLibrary>("Players/Player0/Character/Right").spriteLibraryAsset.name);
    }

    [Fact]
    public void NextStageEmptiesBattleDeckAfterFade()
    {
        StartBattle();
        Play.Run("click Canvas/NextStageButton", "wait 3");
        Assert.Equal(0, BattleDeck.childCount);
        Assert.Equal(0, Cards.currentHandCardNum);
        Assert.True(Play.At("Canvas/BattleStartButton").activeSelf);
        Assert.False(Play.At("Canvas/TurnEndButton").activeSelf);
    }

    [Fact]
    public void GiveUpReturnsToMapChoice()
    {
        Play.Battle();
        Play.Run("click Canvas/GameOverReturnButton", "wait 2.5");
        Assert.Equal("MapChoice", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Assert.NotNull(Play.At("Canvas/PlayerOwnUI"));
    }
}
