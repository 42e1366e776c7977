using System;
using System.Net;
using System.Threading.Tasks;
using Unity.Netcode;
using Unity.Services.Relay;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LobbyTests
{
    [Theory]
    [InlineData("{\"allowed_version\":\"0.2.0\",\"server_open\":true}", "버전 불일치 접속 차단")]
    [InlineData("{\"allowed_version\":\"0.1.0\",\"server_open\":false}", "서버 점검중 접속 차단")]
    [InlineData("{\"allowed_version\":\"0.1.0\",\"server_open\":true}", null)]
    [InlineData(null, null)]
    public void VersionCheckBlocksRoomsOnlyForAnotherVersionOrClosedServer(string json, string blocked)
    {
        using HttpListener server = Play.Serve(Environment.GetEnvironmentVariable("VERSION_URL"), json);
        Play.Lobby();
        Assert.Equal(blocked == null, Play.At("Canvas/CreateRoomButton").activeSelf);
        Assert.Equal(blocked == null, Play.At("Canvas/JoinRoomButton").activeSelf);
        Assert.Equal(blocked != null, Play.At("Canvas/DisableCauseText").activeSelf);
        if (blocked != null)
        {
            Assert.Equal(blocked, Play.Text("Canvas/DisableCauseText"));
        }
    }

    [Fact]
    public void CreateRoomHostsAndShowsJoinCode()
    {
        Play.Host();
        Assert.True(NetworkManager.Singleton.IsServer);
        Assert.Equal(6, Play.Text("Canvas/JoinCodeText").Length);
        Assert.True(Play.At("Canvas/JoinCodeText").activeSelf);
        Assert.False(Play.At("Canvas/CreateRoomButton").activeSelf);
        Assert.True(Play.At("Canvas/PlayerNameInputText").activeSelf);
        Assert.True(Play.At("Canvas/GameStartButton").activeSelf);
        Assert.NotNull(PlayerStat.Instance);
    }

    [Fact]
    public async Task JoinRoomWithKnownCodeStartsClient()
    {
        Play.Lobby();
        RelayService relay = RelayService.Instance;
        string code = await relay.GetJoinCodeAsync((await relay.CreateAllocationAsync(3)).AllocationId);
        Play.Run("type Canvas/JoinCodeInputField " + code, "click Canvas/JoinRoomButton");
        Assert.True(NetworkManager.Singleton.IsListening);
        Assert.False(NetworkManager.Singleton.IsServer);
        Assert.False(Play.At("Canvas/GameStartButton").activeSelf);
        Assert.True(Play.At("Canvas/PlayerNameInputText").activeSelf);
    }

    [Fact]
    public void JoinRoomWithUnknownCodeResetsLobby()
    {
        Play.Lobby();
        Play.At<TMPro.TMP_Text>("Canvas/ConnectionCheckUI/Slot0/Name").text = "old";
        Play.Run("type Canvas/JoinCodeInputField NOPE42", "click Canvas/JoinRoomButton");
        Assert.False(NetworkManager.Singleton.IsListening);
        Assert.Equal("-", Play.Text("Canvas/ConnectionCheckUI/Slot0/Name"));
        Assert.True(Play.At("Canvas/JoinRoomButton").activeSelf);
        Assert.False(Play.At("Canvas/PlayerNameInputText").activeSelf);
    }

    [Fact]
    public void PlayerNameChangeShowsNameAndEmptiesField()
    {
        Play.Host();
        Play.Run("type Canvas/PlayerNameInputText/PlayerNameInputField Alice", "click Canvas/PlayerNameInputText/PlayerNameChangeButton");
        Assert.Equal("Alice", PlayerStat.Instance.playerName.Value.ToString());
        Assert.Equal("Alice", Play.Text("Canvas/PlayerNameInputText"));
        Assert.Equal("", Play.At<TMPro.TMP_InputField>("Canvas/PlayerNameInputText/PlayerNameInputField").text);
    }

    [Fact]
    public void CopyJoinCodeFillsCopyBuffer()
    {
        Play.Host();
        Play.Run("click Canvas/JoinCodeText/CopyJoinCodeButton");
        Assert.Equal(Play.Text("Canvas/JoinCodeText"), GUIUtility.systemCopyBuffer);
    }

    [Fact]
    public void ConnectedPlayersFillOneSlotEach()
    {
        Play.Host();
        NetworkManager.Singleton.ConnectRemoteClient();
        string[] names = { "Player 0", "Player 1", "-", "-" };
        for (int i = 0; i < 4; i++)
        {
            Assert.Equal(names[i], Play.Text("Canvas/ConnectionCheckUI/Slot" + i + "/Name"));
            Assert.Equal(i < 2 ? "check_active" : "check_inactive", Play.At<Image>("Canvas/ConnectionCheckUI/Slot" + i).sprite.name);
        }
    }

    [Fact]
    public void ChatSendsNameAndMessageAndEmptyOnlyCloses()
    {
        Play.Host();
        Play.Run("key Return", "type Canvas/ChatPanel/ChatInputField hello there", "key Return");
        Transform content = Play.At("Canvas/ChatPanel/Scroll View/Viewport/Content").transform;
        Assert.Equal("Player 0: hello there", content.GetChild(0).GetComponent<TMPro.TMP_Text>().text);
        Assert.False(Play.At("Canvas/ChatPanel/ChatInputField").activeSelf);

        Play.Run("key Return", "type Canvas/ChatPanel/ChatInputField  ", "key Return");
        Assert.Equal(1, content.childCount);
        Assert.False(Play.At("Canvas/ChatPanel/ChatInputField").activeSelf);
    }

    [Fact]
    public void GameStartLoadsMapChoice()
    {
        Play.MapChoice();
        Assert.Equal("MapChoice", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }
}
