using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MapChoiceTests
{
    [Fact]
    public void JobPagesTurnWithinZeroToTwo()
    {
        Play.MapChoice();
        Play.Run("click Canvas/JobChoiceUI/NextButton");
        Assert.Equal("도적", Play.Text("Canvas/JobChoiceUI/NameText"));
        Assert.True(Play.At("Canvas/JobChoiceUI/PrevButton").activeSelf);
        Play.Run("click Canvas/JobChoiceUI/NextButton");
        Assert.Equal("마법사", Play.Text("Canvas/JobChoiceUI/NameText"));
        Assert.Equal("장비 5", Play.Text("Canvas/JobChoiceUI/UseWeaponImage/Card1/Name/Text"));
        Assert.Equal("적에게 <color=red>관통</color> 피해 7", Play.Text("Canvas/JobChoiceUI/UseSkillImage/Card1/Effect"));
        Assert.False(Play.At("Canvas/JobChoiceUI/NextButton").activeSelf);
        Play.Run("click Canvas/JobChoiceUI/PrevButton");
        Assert.Equal("도적", Play.Text("Canvas/JobChoiceUI/NameText"));
        Assert.True(Play.At("Canvas/JobChoiceUI/NextButton").activeSelf);
        Play.Run("click Canvas/JobChoiceUI/PrevButton");
        Assert.False(Play.At("Canvas/JobChoiceUI/PrevButton").activeSelf);
    }

    [Fact]
    public void ChoosingJobGivesTenBasicSkillCards()
    {
        Play.MapChoice();
        Play.Run("click Canvas/JobChoiceUI/NextButton", "click Canvas/JobChoiceUI/JobChoiceButton");
        PlayerOwnUIManager own = Play.At<PlayerOwnUIManager>("Canvas/PlayerOwnUI");
        Assert.Equal(1, PlayerStat.Instance.playerJobNum.Value);
        Assert.Equal(1, Play.At<CardData>("Canvas/PlayerOwnUI/CardData").jobNum);
        Assert.Equal(new[] { 4, 4, 2 }, own.cardSkillDeckList.GroupBy(card => card.cardNum).OrderBy(g => g.Key).Select(g => g.Count()));
        Assert.False(Play.At("Canvas/JobChoiceUI").activeSelf);
        Assert.True(Play.At("Canvas/MainMap").activeSelf);
    }

    [Theory]
    [InlineData("VillageButton", "GoblinDungeonButton", 1)]
    [InlineData("GoblinDungeonButton", "VillageButton", 2)]
    public void ChoosingMapChecksOnlyThatMap(string chosen, string other, int mapNum)
    {
        Play.MapChoice();
        Play.Run("click Canvas/MainMap/" + other, "click Canvas/MainMap/" + chosen);
        Assert.Equal("check_active", Play.At<Image>("Canvas/MainMap/" + chosen + "/ButtonCheckImage").sprite.name);
        Assert.Equal("check_inactive", Play.At<Image>("Canvas/MainMap/" + other + "/ButtonCheckImage").sprite.name);
        Assert.Equal(mapNum, Play.At<MapManager>("MapManager").currentChoiceMapNum);
    }

    [Fact]
    public void DungeonStartNeedsMapAndKeepsOwnUI()
    {
        Play.MapChoice();
        Play.Run("click Canvas/MainMap/DungeonStartButton", "wait 2.5");
        Assert.Equal("MapChoice", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Play.Run("click Canvas/MainMap/VillageButton", "click Canvas/MainMap/DungeonStartButton", "wait 2.5");
        Assert.Equal("VillageMap", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Assert.NotNull(Play.At("PlayerOwnUI"));
    }

    [Fact]
    public void InventoryAndSkillDeckToggleAndCount()
    {
        Play.MapChoice();
        Play.Run("click Canvas/JobChoiceUI/JobChoiceButton", "key I");
        Assert.True(Play.At("Canvas/PlayerOwnUI/Inventory").activeSelf);
        Play.Run("key K");
        Assert.False(Play.At("Canvas/PlayerOwnUI/Inventory").activeSelf);
        Assert.True(Play.At("Canvas/PlayerOwnUI/SkillDeck").activeSelf);
        Assert.Equal("(0/8)", Play.Text("Canvas/PlayerOwnUI/InventoryButton/Count"));
        Assert.Equal("(10/10)", Play.Text("Canvas/PlayerOwnUI/SkillDeckButton/Count"));

        Play.Run("key I");
        Assert.True(Play.At("Canvas/PlayerOwnUI/Inventory/Back").activeSelf);
        Assert.False(Play.At("Canvas/PlayerOwnUI/Inventory/Cards").activeSelf);
        Play.Run("call Canvas/PlayerOwnUI/Inventory/Back UIObjectsActive");
        Assert.True(Play.At("Canvas/PlayerOwnUI/Inventory/Cards").activeSelf);
    }

    [Fact]
    public void ItemCardsFillInventoryUpToEight()
    {
        Play.MapChoice();
        PlayerOwnUIManager own = Play.At<PlayerOwnUIManager>("Canvas/PlayerOwnUI");
        Play.Run("key I", "click Canvas/PlayerOwnUI/Inventory/RandomItemCardGetButton");
        Assert.Equal(0, own.cardInInventoryList[0].cardNum);
        Assert.Null(Play.At("Canvas/PlayerOwnUI/Inventory/RandomItemCardGetButton"));
        for (int i = 1; i < 9; i++)
        {
            Play.Run("call Canvas/PlayerOwnUI ItemCardGetButton " + i);
        }
        Assert.Equal(8, own.cardInInventoryList.Count);
        Assert.Equal(7, own.cardInInventoryList[7].cardNum);
        Assert.Equal("장비 7", own.cardInInventoryList[7].transform.GetChild(2).GetComponent<TMPro.TMP_Text>().text);

        Play.Run("key Alpha1");
        Assert.Equal(3, own.cardSkillDeckList[0].cardNum);
    }

    [Fact]
    public void WearingItemSetsPlayerSlot()
    {
        Play.MapChoice();
        Play.Run("call Canvas/PlayerOwnUI PlayerWearItemChange 1 5");
        Assert.Equal(5, PlayerStat.Instance.leftItem.Value);
        Assert.Equal(9999, PlayerStat.Instance.rightItem.Value);
    }

    [Fact]
    public void OwnUIComesBackToMapChoiceOnce()
    {
        Play.MapChoice();
        Play.Run("key Alpha2", "click Canvas/MainMap/VillageButton", "click Canvas/MainMap/DungeonStartButton", "wait 2.5", "call SceneManager TempClientRpc");
        Assert.Equal("MapChoice", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        PlayerOwnUIManager[] owns = Object.FindObjectsByType<PlayerOwnUIManager>(FindObjectsSortMode.None);
        Assert.Single(owns);
        Assert.Equal("Canvas", owns[0].transform.parent.gameObject.name);
        Assert.Single(owns[0].cardSkillDeckList);
    }
}
