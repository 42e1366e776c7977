// The scenes and prefabs as the Unity editor holds them (Unity assets, not part of this source): what each
// scene's scripts look up and what their inspectors set, with placeholder art and data.
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using Unity.Netcode;
using Unity.Netcode.Transports.UTP;
using UnityEngine;
using UnityEngine.U2D.Animation;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Templates by name, filled by BuildPrefabs. The scene builders and Program's spawn command
    /// look them up here, so an unknown name throws KeyNotFoundException.
    /// </summary>
    public static readonly Dictionary<string, GameObject> Prefabs = new Dictionary<string, GameObject>();
    /// <summary>
    /// One pair of check sprites serves all scenes, so the managers are handed the very Sprite
    /// objects that the slots and map checks start with.
    /// </summary>
    static readonly Sprite checkActive = Art("check_active"), checkInactive = Art("check_inactive");
    /// <summary>
    /// Job names by job number 0 to 2. The order matches Skills(0), Skills(1) and Skills(2) going
    /// into CardData's warrior, thief and wizard lists.
    /// </summary>
    static readonly string[] jobNames = { "전사", "도적", "마법사" };
    /// <summary>
    /// Damage keywords, which Skills indexes by i / 2 % 4.
    /// </summary>
    static readonly string[] keywords = { "충격", "관통", "이중", "광역" };

    /// <summary>
    /// Prefabs are built before the scenes are registered because the scene builders read Prefabs.
    /// Each builder is registered under the name that LoadScene takes, as Program loads
    /// "PlayerConnection".
    /// </summary>
    public static void Register()
    {
        BuildPrefabs();
        Engine.RegisterScene("PlayerConnection", PlayerConnection);
        Engine.RegisterScene("MapChoice", MapChoice);
        Engine.RegisterScene("VillageMap", VillageMap);
        Engine.RegisterScene("SampleScene", SampleScene);
    }

    static void BuildPrefabs()
    {
        GameObject player = new GameObject("Player");
        player.AddComponent<PlayerStat>();
        // Set writes the named serialized field, as the inspector would, and returns the component
        // so calls chain. The names are the fields' own, as BattleStateManager's fadeInOut,
        // cardManager and turnUIController show.
        player.AddComponent<PlayerManager>().Set("checkActiveSprite", checkActive).Set("checkInactiveSprite", checkInactive);
        Prefabs["Player"] = player;
        Prefabs["ChatText"] = new GameObject("ChatText");
        Prefabs["ChatText"].AddComponent<TextMeshProUGUI>();
        // The card is a Face, so its children keep the 0 art, 1 cost, 2 name, 3 effect order that
        // CardDragHandler.DrawReset reads by GetChild index.
        GameObject card = Face("Card", null);
        card.AddComponent<Animator>();
        card.AddComponent<CardDragHandler>();
        // The card's CardAnimationManager is given the card's own transform.
        card.AddComponent<CardAnimationManager>().Set("card", card.transform);
        Prefabs["Card"] = card;
        Prefabs["MiniCard"] = new GameObject("MiniCard");
        Prefabs["MiniCard"].AddComponent<Image>();
        Prefabs["CardUseFailText"] = new GameObject("CardUseFailText");
        Prefabs["CardUseFailText"].AddComponent<TextMeshProUGUI>();
        Prefabs["CardUseFailText"].AddComponent<CardUseFailText>();
        Prefabs["DamageText"] = new GameObject("DamageText");
        Prefabs["DamageText"].AddComponent<Image>();
        // DamageText carries an Image with one child text named Text.
        Text("Text", Prefabs["DamageText"].transform);
        Prefabs["DamageText"].AddComponent<DamageText>();
    }

    static void PlayerConnection()
    {
        GameObject network = new GameObject("NetworkManager");
        // The Player template, with PlayerStat and PlayerManager on it, is the object each
        // connecting client gets.
        network.AddComponent<NetworkManager>().PlayerPrefab = Prefabs["Player"];
        network.AddComponent<UnityTransport>();
        GameObject sound = new GameObject("SoundManager");
        sound.AddComponent<AudioSource>();
        // Seven clips, named sound0 to sound6, fill SoundManager's audioClips array.
        sound.AddComponent<SoundManager>().Set("audioClips", Enumerable.Range(0, 7).Select(i => new AudioClip { name = "sound" + i }).ToArray());
        new GameObject("SceneManager").AddComponent<SceneManager>();
        new GameObject("ChatingSystem").AddComponent<ChatingSystem>().Set("chatTextPrefab", Prefabs["ChatText"]);

        Transform canvas = Canvas();
        Button create = Add<Button>("CreateRoomButton", canvas);
        Button join = Add<Button>("JoinRoomButton", canvas);
        TMP_InputField joinCode = Add<TMP_InputField>("JoinCodeInputField", canvas);
        // JoinCodeText starts inactive and CopyJoinCodeButton is its child, so the copy button
        // stays hidden until the code text is shown.
        TextMeshProUGUI joinCodeText = Text("JoinCodeText", canvas, "", false);
        Button copy = Add<Button>("CopyJoinCodeButton", joinCodeText.transform);
        TextMeshProUGUI disableCause = Text("DisableCauseText", canvas, "", false);
        // The name editor is one inactive label with its change button and input field as
        // children, so activating the label shows all three.
        TextMeshProUGUI playerName = Text("PlayerNameInputText", canvas, "Player Name", false);
        Add<Button>("PlayerNameChangeButton", playerName.transform);
        Add<TMP_InputField>("PlayerNameInputField", playerName.transform);
        Transform connectionCheck = Obj("ConnectionCheckUI", canvas).transform;
        // Four slots: the host plus the three other players that PlayerConnectionManager reserves
        // in its relay allocation.
        for (int i = 0; i < 4; i++)
        {
            Image slot = Add<Image>("Slot" + i, connectionCheck);
            slot.sprite = checkInactive;
            // Each slot shows "-" until a name is written into it.
            Text("Name", slot.transform, "-");
        }
        ChatPanel(canvas);
        Add<Button>("GameStartButton", canvas, false);
        Fade(canvas);

        // uiToDisableOnJoin lists the create button, the join button and the join code field.
        // checkInactiveSprite is the same sprite the slots start with.
        PlayerConnectionManager connection = new GameObject("PlayerConnectionManager").AddComponent<PlayerConnectionManager>()
            .Set("JoinCodeText", joinCodeText).Set("checkInactiveSprite", checkInactive).Set("PlayerNameInputText", playerName)
            .Set("uiToDisableOnJoin", new[] { create.gameObject, join.gameObject, joinCode.gameObject }).Set("joinCodeInputField", joinCode);
        // CreateRoom and JoinRoom are async void, so a click returns once they reach an await that
        // has not finished; the rest of their work runs when that await completes.
        create.onClick.AddListener(connection.CreateRoom);
        join.onClick.AddListener(connection.JoinRoom);
        copy.onClick.AddListener(connection.CopyJoinCodeButton);
        VersionChecker versionChecker = new GameObject("VersionChecker").AddComponent<VersionChecker>()
            .Set("CreateRoomButton", create).Set("JoinRoomButton", join).Set("disableCauseText", disableCause);
        // When VERSION_URL is set, it replaces versionURL; otherwise the field keeps whatever
        // VersionChecker declares.
        string versionURL = Environment.GetEnvironmentVariable("VERSION_URL");
        if (versionURL != null)
        {
            versionChecker.Set("versionURL", versionURL);
        }
    }

    static void MapChoice()
    {
        Transform canvas = Canvas();
        // MainMap starts inactive, holding both map buttons and the dungeon start button.
        // MapManager and JobChoiceManager both get it as mainMap.
        Transform mainMap = Obj("MainMap", canvas, false).transform;
        foreach (string map in new[] { "VillageButton", "GoblinDungeonButton" })
        {
            Button button = Add<Button>(map, mainMap);
            // Each map button is tagged MapChoiceButton and has one ButtonCheckImage child, tagged
            // CheckImage, that starts on the inactive check sprite.
            button.gameObject.tag = "MapChoiceButton";
            Image check = Add<Image>("ButtonCheckImage", button.transform);
            check.gameObject.tag = "CheckImage";
            check.sprite = checkInactive;
        }
        Add<Button>("DungeonStartButton", mainMap, false);
        new GameObject("MapManager").AddComponent<MapManager>()
            .Set("mapCheckActiveSprite", checkActive).Set("mapCheckInactiveSprite", checkInactive).Set("mainMap", mainMap);

        JobChoiceManager jobChoice = Add<JobChoiceManager>("JobChoiceUI", canvas);
        Transform jobUI = jobChoice.transform;
        Button next = Add<Button>("NextButton", jobUI);
        Button prev = Add<Button>("PrevButton", jobUI, false);
        // Both arrows call PrevAndNextButton, next with true and prev with false. PrevButton
        // starts inactive and NextButton active.
        next.onClick.AddListener(() => jobChoice.PrevAndNextButton(true));
        prev.onClick.AddListener(() => jobChoice.PrevAndNextButton(false));
        Add<Button>("JobChoiceButton", jobUI).onClick.AddListener(jobChoice.JobChoiceButton);
        jobChoice.Set("nextButton", next.transform).Set("prevButton", prev.transform).Set("mainMap", mainMap)
            .Set("nameText", Text("NameText", jobUI)).Set("characterImage", Add<Image>("CharacterImage", jobUI))
            .Set("UseWeaponImage", Slots("UseWeaponImage", jobUI)).Set("UseSkillImage", Slots("UseSkillImage", jobUI))
            .Set("IntroductionText", Text("IntroductionText", jobUI));
        // One entry per job: job i lists weapons 2i and 2i+1 and skills 0 and i+1, so job 2 shows
        // weapons 4 and 5 and skills 0 and 3. Weapons stay within the eight wear cards, and skills
        // within the seven per job.
        jobChoice.jobIntroductionData = Enumerable.Range(0, 3).Select(i => new JobChoiceManager.JobIntroduction
        {
            nameText = jobNames[i], characterImage = Art("job" + i), UseWeaponNum1 = i * 2, UseWeaponNum2 = i * 2 + 1,
            UseSkillNum1 = 0, UseSkillNum2 = i + 1, IntroductionText = jobNames[i] + " 소개",
        }).ToList();

        GameObject ownUI = Obj("PlayerOwnUI", canvas);
        CardData cardData = Add<CardData>("CardData", ownUI.transform);
        cardData.cardPrefab = Prefabs["Card"];
        // Eight wear cards whose number equals their list index, which DrawReset relies on when it
        // indexes wearItemCardData by cardNum.
        cardData.wearItemCardData = Enumerable.Range(0, 8).Select(i => new CardData.WearCard
        {
            number = i, sprite = Art("wear" + i), cardName = "장비 " + i, cardEffect = "공격력 " + i,
        }).ToList();
        // Seven skill cards for each job; Skills derives their cost and effect.
        cardData.warriorSkillCardData = Skills(0);
        cardData.thiefSkillCardData = Skills(1);
        cardData.wizardCardData = Skills(2);
        PlayerOwnUIManager own = ownUI.AddComponent<PlayerOwnUIManager>();
        // Panel builds Inventory and SkillDeck inactive. itemCards and skillCards are their Cards
        // children, found right after creation.
        Transform inventory = Panel("Inventory", ownUI.transform);
        Add<Button>("RandomItemCardGetButton", inventory).onClick.AddListener(own.StartWeaponCardGetButton);
        Transform skillDeck = Panel("SkillDeck", ownUI.transform);
        Button inventoryButton = Add<Button>("InventoryButton", ownUI.transform);
        Button skillDeckButton = Add<Button>("SkillDeckButton", ownUI.transform);
        inventoryButton.onClick.AddListener(own.InventoryButton);
        skillDeckButton.onClick.AddListener(own.SkillDeckButton);
        // Each Count label is a child of the button that opens its panel.
        own.Set("inventoryObj", inventory).Set("itemCards", inventory.Find("Cards")).Set("inventoryCardNumText", Text("Count", inventoryButton.transform))
            .Set("skillDeckObj", skillDeck).Set("skillCards", skillDeck.Find("Cards")).Set("skillDeckCardNumText", Text("Count", skillDeckButton.transform));
        Fade(canvas);
        ChatPanel(canvas);
    }

    static void VillageMap()
    {
        Transform canvas = Canvas();
        Fade(canvas);
        ChatPanel(canvas);
    }

    static void SampleScene()
    {
        Transform canvas = Canvas();
        // The scene keeps its FadeInOut so that BattleStateManager and TurnUIController can share
        // it.
        FadeInOut fade = Fade(canvas);
        Add<Button>("TurnEndButton", canvas, false);
        Button battleStart = Add<Button>("BattleStartButton", canvas);
        Button nextStage = Add<Button>("NextStageButton", canvas);
        Button gameOverReturn = Add<Button>("GameOverReturnButton", canvas);
        Transform deckUI = Obj("DeckUI", canvas).transform;
        // BattleDeck starts inactive, but its Count label goes on DeckUI, its parent, so the count
        // stays visible while the deck is hidden.
        Transform battleDeck = Obj("BattleDeck", deckUI, false).transform;
        // "Used Deck" holds a space. Program can reach it with click and show, which take the rest
        // of the line, but not with type or call, which take the path as one word.
        Transform usedDeck = Obj("Used Deck", deckUI).transform;
        Transform usedDeckBack = Obj("DeckBack", usedDeck).transform;
        Add<CameraShake>("ShakeRoot", canvas);
        Transform enemys = Obj("Enemys", canvas).transform;
        for (int i = 0; i < 2; i++)
        {
            // Two enemies, Enemy0 and Enemy1, each with an Effect child carrying an Animator.
            Add<Animator>("Effect", Obj("Enemy" + i, enemys).transform);
        }
        CostAnimation cost = Add<CostAnimation>("CostGauge", canvas);
        // CostAnimation's animator is an Animator added to the CostGauge object itself.
        cost.Set("animator", cost.gameObject.AddComponent<Animator>());
        Face("AnotherPlayerUseCardAlarm", canvas).AddComponent<AnotherPlayerUseCardAlarm>();
        ChatPanel(canvas);

        // The shuffle animator gets both deck rects, the MiniCard template, DeckUI as the card
        // parent and the Canvas component.
        DeckShuffleAnimator shuffle = new GameObject("DeckShuffleAnimator").AddComponent<DeckShuffleAnimator>()
            .Set("deckRect", battleDeck).Set("usedDeckRect", usedDeck).Set("miniCardPrefab", Prefabs["MiniCard"])
            .Set("cardParent", deckUI).Set("canvas", canvas.GetComponent<Canvas>());
        CardManager cardManager = new GameObject("CardManager").AddComponent<CardManager>()
            .Set("canvas", canvas).Set("battleDeckCardNumText", Text("Count", battleDeck.parent)).Set("UsedCardsText", Text("Count", usedDeck))
            .Set("currentBattleDeckObj", battleDeck).Set("deckShuffleAnimator", shuffle);
        // usedCardDeckObj is a public field, set directly to the DeckBack inside Used Deck.
        cardManager.usedCardDeckObj = usedDeckBack;
        PlayerAnimationManager playerAnimation = new GameObject("PlayerAnimationManager").AddComponent<PlayerAnimationManager>();
        // 104 libraries, named library0 to library103, held by PlayerAnimationManager as an array.
        playerAnimation.spriteLibrary = Enumerable.Range(0, 104).Select(i => new SpriteLibraryAsset { name = "library" + i }).ToArray();
        BattleStateManager battleState = new GameObject("BattleStateManager").AddComponent<BattleStateManager>();
        TurnUIController turnUI = new GameObject("TurnUIController").AddComponent<TurnUIController>().Set("fadeInOut", fade);
        turnUI.battleStartButton = battleStart.gameObject;
        battleStart.onClick.AddListener(turnUI.BattleStart);
        nextStage.onClick.AddListener(turnUI.NextStageButton);
        gameOverReturn.onClick.AddListener(turnUI.GameOverReturnButton);
        // TurnManager is created last of these because Set needs CardManager, TurnUIController and
        // PlayerAnimationManager to exist already.
        new GameObject("TurnManager").AddComponent<TurnManager>()
            .Set("cardManager", cardManager).Set("turnUIController", turnUI).Set("playerAnimationManager", playerAnimation);
        // These links are set only now because TurnUIController is created after
        // BattleStateManager. FadeInOut and the cost gauge then point back at BattleStateManager.
        battleState.Set("fadeInOut", fade).Set("cardManager", cardManager).Set("turnUIController", turnUI);
        fade.Set("battleStateManager", battleState);
        cost.Set("battleStateManager", battleState);
        new GameObject("CharacterImages").AddComponent<CharacterImages>();
        new GameObject("LootBox").AddComponent<LootBox>();

        // Players is a root outside the canvas with four Player slots. Each Character holds Armor
        // (with Head and Hat inside), Left and Right: the four wear parts PlayerStat keeps items
        // for.
        Transform players = new GameObject("Players").transform;
        for (int i = 0; i < 4; i++)
        {
            Transform character = Obj("Character", Obj("Player" + i, players).transform).transform;
            Transform armor = Part("Armor", character);
            armor.gameObject.AddComponent<PlayerAnimation>();
            Part("Hat", Part("Head", armor));
            Part("Left", character);
            Part("Right", character);
        }
    }

    static Sprite Art(string name) => new Sprite { name = name };

    /// <summary>
    /// SetParent comes before SetActive. A null parent, as Face("Card", null) passes, leaves the
    /// object at the root, which is how the Card template gets no parent.
    /// </summary>
    static GameObject Obj(string name, Transform parent, bool active = true)
    {
        GameObject obj = new GameObject(name);
        obj.transform.SetParent(parent);
        obj.SetActive(active);
        return obj;
    }

    /// <summary>
    /// Builds the object through Obj, so active false hides the object that carries the new
    /// component.
    /// </summary>
    static T Add<T>(string name, Transform parent, bool active = true) where T : Component, new()
    {
        return Obj(name, parent, active).AddComponent<T>();
    }

    static TextMeshProUGUI Text(string name, Transform parent, string text = "", bool active = true)
    {
        TextMeshProUGUI label = Add<TextMeshProUGUI>(name, parent, active);
        label.text = text;
        return label;
    }

    static Transform Canvas()
    {
        GameObject canvas = new GameObject("Canvas");
        canvas.AddComponent<Canvas>();
        return canvas.transform;
    }

    /// <summary>
    /// The fade is an Image on its own FadeInOut object under the canvas, with FadeInOut added to
    /// that same object.
    /// </summary>
    static FadeInOut Fade(Transform canvas)
    {
        Image image = Add<Image>("FadeInOut", canvas);
        image.rectTransform.sizeDelta = new Vector2(2300, 2300);
        return image.gameObject.AddComponent<FadeInOut>();
    }

    static void ChatPanel(Transform canvas)
    {
        Transform panel = Obj("ChatPanel", canvas).transform;
        // Builds Canvas/ChatPanel/Scroll View/Viewport/Content beside ChatInputField. All four
        // scenes call it, so the chat sits at the same path in each.
        Obj("Content", Obj("Viewport", Obj("Scroll View", panel).transform).transform);
        Add<TMP_InputField>("ChatInputField", panel);
    }

    // A card's face: 0 art, 1 cost, 2 name, 3 effect.
    static GameObject Face(string name, Transform parent)
    {
        Image face = Add<Image>(name, parent);
        Add<Image>("Art", face.transform);
        Text("Cost", face.transform);
        Text("Name", face.transform);
        Text("Effect", face.transform);
        return face.gameObject;
    }

    // Two cards of the job page: 0 image, 1 cost, 2 name (each a frame with its text), 3 effect.
    static Transform Slots(string name, Transform parent)
    {
        Transform slots = Obj(name, parent).transform;
        for (int i = 0; i < 2; i++)
        {
            // Unlike Face, Cost and Name here are frames with a Text child, so paths run like
            // UseWeaponImage/Card0/Cost/Text.
            Transform slot = Obj("Card" + i, slots).transform;
            Add<Image>("Image", slot);
            Text("Text", Obj("Cost", slot).transform);
            Text("Text", Obj("Name", slot).transform);
            Text("Effect", slot);
        }
        return slots;
    }

    // An inventory or skill deck panel: Back (its opening animation) and the cards.
    static Transform Panel(string name, Transform parent)
    {
        Transform panel = Obj(name, parent, false).transform;
        // Back carries both the UIAnimation and an Image.
        Add<UIAnimation>("Back", panel).gameObject.AddComponent<Image>();
        Obj("Cards", panel);
        return panel;
    }

    static Transform Part(string name, Transform parent)
    {
        GameObject part = Obj(name, parent);
        // Every part gets a SpriteLibrary, a SpriteRenderer and an Animator, which show reports as
        // library, sprite and animator.
        part.AddComponent<SpriteLibrary>();
        part.AddComponent<SpriteRenderer>();
        part.AddComponent<Animator>();
        return part.transform;
    }

    static List<CardData.JobSkillCard> Skills(int job)
    {
        // Seven cards per job, numbered 0 to 6, with cost i % 4, so costs run 0,1,2,3,0,1,2. Odd
        // numbers get the 피해 text with keyword i / 2 % 4 and amount i + 4; even ones get the 방어도
        // text with i + 3. For i = 5: cost 1, keywords[2], amount 9.
        return Enumerable.Range(0, 7).Select(i => new CardData.JobSkillCard
        {
            number = i, cardName = jobNames[job] + " 스킬 " + i, sprite = Art("skill" + job + "_" + i), cost = i % 4,
            effectText = i % 2 == 1 ? "적에게 " + keywords[i / 2 % 4] + " 피해 " + (i + 4) : "방어도 " + (i + 3),
        }).ToList();
    }
}
