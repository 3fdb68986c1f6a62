/*
 * Assembles the playable scene entirely from code and keeps handles to its root, player, canvas
 * and zombie template. Build reads the player list config, then fills the Managers, World and
 * Canvas groups through BuildManagers, BuildWorld and BuildUI; BuildUI in turn calls
 * BuildRunPanel, BuildOverPanel and BuildItemPrefabs. Template objects are made with Prefab and
 * handed to Host.RegisterAsset under Resources-style paths. Small static helpers set each object's
 * parent, local position, sprite and size in one call.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The main scene, built in code as the scene file would hold it: every object is made and every
/// inspector field set under an inactive root, managers first, then the root is activated.
/// </summary>
public class MainScene
{
    public GameObject root;
    public Player player;
    /// <summary>
    /// Placed at the screen centre, so UI local positions are offsets from the middle. With no
    /// scaling between, on a 720-by-1280 screen TopBar's local y of 560 puts it at y 1200.
    /// Driver.Print starts its walk here.
    /// </summary>
    public Transform canvas;
    /// <summary>
    /// The one zombie template that every MonsterPoint is given.
    /// </summary>
    public GameObject zombiePrefab;

    public static MainScene Build()
    {
        MainScene s = new MainScene();
        s.root = new GameObject("Scene");
        // Switched off before any child exists, so nothing under the root is active while fields
        // are still being filled in.
        s.root.SetActive(false);
        Transform managers = Make("Managers", s.root.transform, Vector3.zero).transform;
        Transform world = Make("World", s.root.transform, Vector3.zero).transform;
        s.canvas = Make("Canvas", s.root.transform, new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0f)).transform;

        // loadConfig only logs when data/PlayerInfoConfig is missing and leaves infos null.
        // BuildManagers loops over infos, so that asset must exist.
        List<PlayerInfo> infos = null;
        FileUtil.loadConfig("PlayerInfoConfig", ref infos);
        s.BuildManagers(managers, infos);
        s.BuildWorld(world);
        s.BuildUI(s.canvas);
        s.root.SetActive(true);
        return s;
    }

    void BuildManagers(Transform parent, List<PlayerInfo> infos)
    {
        Make("PlayerInfoManager", parent, Vector3.zero).AddComponent<PlayerInfoManager>();
        Make("RoleManager", parent, Vector3.zero).AddComponent<RoleManager>();
        Make("EnemyManager", parent, Vector3.zero).AddComponent<EnemyManager>();
        Make("SkillInfoManager", parent, Vector3.zero).AddComponent<SkillInfoManager>();
        Make("SkillManager", parent, Vector3.zero).AddComponent<SkillManager>();
        Make("CoinManager", parent, Vector3.zero).AddComponent<CoinManager>();
        Make("ScoreManager", parent, Vector3.zero).AddComponent<ScoreManager>();
        LevelManager level = Make("LevelManager", parent, Vector3.zero).AddComponent<LevelManager>();
        // Three waves whose hit-point ratio rises 1, 1.5, 2 while zombieMaxNum rises 4, 6, 8.
        level.zombieWave = new ZombieWave[]
        {
            new ZombieWave { hpRatio = 1f, zombieMaxNum = 4 },
            new ZombieWave { hpRatio = 1.5f, zombieMaxNum = 6 },
            new ZombieWave { hpRatio = 2f, zombieMaxNum = 8 },
        };
        Make("DropManager", parent, Vector3.zero).AddComponent<DropManager>();

        GameObject music = Make("MusicManager", parent, Vector3.zero);
        MusicManager musicManager = music.AddComponent<MusicManager>();
        // Only the spin source gets a clip and loops. The background and opening sources start
        // without clips, so Driver.Print shows "-" for the music until background music plays.
        musicManager.spinSoundAudio = Make("SpinSound", music.transform, Vector3.zero).AddComponent<AudioSource>();
        musicManager.spinSoundAudio.clip = Resources.Load<AudioClip>("Audio/spin");
        musicManager.spinSoundAudio.loop = true;
        musicManager.bgAudioSource = Make("BGMSound", music.transform, Vector3.zero).AddComponent<AudioSource>();
        musicManager.openAudioSource = Make("OpenSound", music.transform, Vector3.zero).AddComponent<AudioSource>();

        Make("UIManager", parent, Vector3.zero).AddComponent<UIManager>();
        Make("SkillControl", parent, Vector3.zero).AddComponent<SkillControl>();
        Make("EventSystem", parent, Vector3.zero).AddComponent<EventSystem>();

        UResourcePool pool = Make("UResourcePool", parent, Vector3.zero).AddComponent<UResourcePool>();
        // Each config entry's ModelID serves both as the tail of the path Prefabs/Models/<ModelID>
        // and as the pool key under "Player".
        foreach (PlayerInfo info in infos)
            pool.AddInspectorPoolItem(new UResourceItem("Player", info.ModelID, Prefab("Prefabs/Models/" + info.ModelID, info.ModelID), 1, true));
        GameObject coin = Prefab("Prefabs/Drop/CoinImage", "CoinImage");
        // The coin drop is a 40-by-40 image, smaller than the 50-by-50 coin icon in the top bar.
        MakeImage(coin, "coin", new Vector2(40f, 40f));
        pool.AddInspectorPoolItem(new UResourceItem("Drop", "CoinImage", coin, 10, true));
        GameObject blood = Prefab("Prefabs/Effect/Blood", "Blood");
        blood.AddComponent<BloodEffect>();
        pool.AddInspectorPoolItem(new UResourceItem("Effect", "Blood", blood, 5, true));
        // BladeWind is a bare object with no components added, unlike Blood with its BloodEffect.
        pool.AddInspectorPoolItem(new UResourceItem("Effect", "BladeWind", Prefab("Prefabs/Effect/BladeWind", "BladeWind"), 1, true));
    }

    void BuildWorld(Transform parent)
    {
        GameObject playerObj = Make("Player", parent, Vector3.zero);
        playerObj.tag = "Player";
        // The top reaches a zombie that stops just inside its 3-unit sight radius.
        playerObj.AddComponent<CharacterController>().radius = 2.6f;
        GameObject cube = Make("DamageCube", playerObj.transform, Vector3.zero);
        // A trigger box 5 wide, 1 high and 5 deep, centred on the player. WeaponDamage on it
        // therefore covers 2.5 units each way in x and z.
        BoxCollider box = cube.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.size = new Vector3(5f, 1f, 5f);
        cube.AddComponent<WeaponDamage>();
        player = playerObj.AddComponent<Player>();
        // Empty child objects given to the Player component as its spin effect, model parent and
        // damage box.
        player.spinEffect = Make("SpinEffect", playerObj.transform, Vector3.zero).transform;
        player.modelParent = Make("ModelParent", playerObj.transform, Vector3.zero).transform;
        player.damageCubeCollider = cube.transform;

        // Dragging moves a separate target object through DragObj, which is given the player as
        // moveControl; the player carries a Follower whose target is that object.
        DragObj drag = Make("DragTarget", parent, Vector3.zero).AddComponent<DragObj>();
        drag.moveControl = player;
        playerObj.AddComponent<Follower>().target = drag.transform;

        // The camera sits 12 up and 8 back and looks along (0, -12, 8), the exact reverse of that
        // offset, so it aims at the origin where the player starts. CameraFollowTest gets the same
        // offset as posDifference.
        GameObject cam = Make("Main Camera", parent, new Vector3(0f, 12f, -8f));
        cam.tag = "MainCamera";
        cam.transform.rotation = Quaternion.LookRotation(new Vector3(0f, -12f, 8f));
        cam.AddComponent<Camera>();
        CameraFollowTest follow = cam.AddComponent<CameraFollowTest>();
        follow.character = playerObj.transform;
        follow.posDifference = new Vector3(0f, 12f, -8f);
        follow.smoothTime = 0.3f;

        zombiePrefab = Prefab("Prefabs/Zombie", "Zombie");
        // The zombie template gets the Enemy tag, an Animator on a child model, and a 0.5 radius
        // for both its controller and its capsule collider.
        zombiePrefab.tag = "Enemy";
        GameObject model = Make("ZombieModel", zombiePrefab.transform, Vector3.zero);
        model.AddComponent<Animator>();
        zombiePrefab.AddComponent<CharacterController>().radius = 0.5f;
        zombiePrefab.AddComponent<CapsuleCollider>().radius = 0.5f;
        Zombie zombie = zombiePrefab.AddComponent<Zombie>();
        zombie.audioSource = zombiePrefab.AddComponent<AudioSource>();
        zombie.damageSound = Resources.Load<AudioClip>("Audio/zombie_hurt");
        zombie.deadSound = Resources.Load<AudioClip>("Audio/zombie_dead");
        zombie.model = model;

        GameObject spawner = Make("MonsterPointerManager", parent, Vector3.zero);
        // Four spawn points 8 units from the origin, on the positive and negative x and z axes.
        Vector3[] points = { new Vector3(8f, 0f, 0f), new Vector3(0f, 0f, 8f), new Vector3(-8f, 0f, 0f), new Vector3(0f, 0f, -8f) };
        MonsterPointerManager monsters = spawner.AddComponent<MonsterPointerManager>();
        monsters.monsterPoints = new MonsterPoint[points.Length];
        for (int i = 0; i < points.Length; i++)
        {
            monsters.monsterPoints[i] = Make("MonsterPoint" + i, spawner.transform, points[i]).AddComponent<MonsterPoint>();
            monsters.monsterPoints[i].monster = zombiePrefab;
        }
        monsters.player = playerObj.transform;
        monsters.maxMonsterNum = 6;
        monsters.createInterval = 1.5f;
    }

    void BuildUI(Transform canvas)
    {
        GameObject runObj = Make("GameRunPanel", canvas, Vector3.zero);
        // The game-over panel is switched off once it is built, so a new scene opens with it
        // hidden. The main menu panel gets its component but no children.
        GameObject overObj = Make("GameOverPanel", canvas, Vector3.zero);
        GameObject menuObj = Make("MainMenuPanel", canvas, Vector3.zero);
        GameController controller = Make("GameController", canvas, Vector3.zero).AddComponent<GameController>();
        controller.gameRunPanel = runObj;
        controller.gameOverPanel = overObj;
        controller.mainMenuPanel = menuObj;
        menuObj.AddComponent<MainMenuPanel>();
        BuildRunPanel(runObj);
        BuildOverPanel(overObj);
        overObj.SetActive(false);

        // The ad button's RawImage has no texture, so Driver.Print lists it only once a texture is
        // assigned; its title text starts empty.
        LTAdButton ad = Make("LTAdButton", canvas, new Vector3(-280f, 380f, 0f)).AddComponent<LTAdButton>();
        ad.adPos = LTAdPos.主界面;
        ad.adType = LTADButtonType.按钮跳转;
        GameObject adButton = Make("AdButton", ad.transform, Vector3.zero);
        adButton.AddComponent<Button>();
        adButton.AddComponent<RawImage>();
        MakeText("AdTitle", adButton.transform, new Vector3(0f, -70f, 0f), string.Empty);

        TempControl temp = Make("TempControl", canvas, new Vector3(-300f, -200f, 0f)).AddComponent<TempControl>();
        // Three buttons stacked 80 apart, with no listeners added here; TempControl only receives
        // their objects.
        temp.spinButton = MakeButton("SpinButton", temp.transform, new Vector3(0f, 0f, 0f), null).gameObject;
        temp.addMonsterButton = MakeButton("AddMonsterButton", temp.transform, new Vector3(0f, -80f, 0f), null).gameObject;
        temp.removeMonsterButton = MakeButton("RemoveMonsterButton", temp.transform, new Vector3(0f, -160f, 0f), null).gameObject;
    }

    void BuildRunPanel(GameObject runObj)
    {
        GameRunPanel run = runObj.AddComponent<GameRunPanel>();
        Transform panel = runObj.transform;

        GameObject top = Make("TopBar", panel, new Vector3(0f, 560f, 0f));
        MakeImage(Make("CoinIcon", top.transform, new Vector3(-300f, 0f, 0f)), "coin", new Vector2(50f, 50f));
        run.coinNum = MakeText("CoinNum", top.transform, new Vector3(-220f, 0f, 0f), string.Empty);
        MakeText("BestLabel", top.transform, new Vector3(140f, 0f, 0f), "BEST");
        run.scoreNum = MakeText("BestScore", top.transform, new Vector3(220f, 0f, 0f), string.Empty);
        MakeButton("QuitButton", top.transform, new Vector3(310f, 0f, 0f), run.OnClose);

        GameObject meter = Make("Speedometer", panel, new Vector3(0f, 400f, 0f));
        GameObject needle = Make("Needle", meter.transform, Vector3.zero);
        MakeImage(needle, "needle", new Vector2(20f, 120f));
        run.needle = needle.transform;
        run.spinSpeed = MakeText("SpinSpeed", meter.transform, new Vector3(0f, -80f, 0f), string.Empty);
        // The text named SwipesLeft is the one GameRunPanel holds as touchCount.
        run.touchCount = MakeText("SwipesLeft", panel, new Vector3(0f, 260f, 0f), string.Empty);
        run.readyGo = MakeText("ReadyGo", panel, Vector3.zero, "READY GO");
        run.readyGo.gameObject.SetActive(false);

        GameObject tutorial = Make("Tutorial", panel, new Vector3(0f, -150f, 0f));
        // The finger starts 175 left of the tutorial's centre and is handed to FingerSlider.
        GameObject finger = Make("Finger", tutorial.transform, new Vector3(-175f, 0f, 0f));
        MakeImage(finger, "finger", new Vector2(80f, 80f));
        run.tutial = tutorial.AddComponent<FingerSlider>();
        run.tutial.finger = finger.transform;

        GameObject combo = Make("Combo", panel, new Vector3(0f, 150f, 0f));
        run.imageNum = combo.AddComponent<ImageNum>();
        // The combo counter starts with one digit image showing combo_0, the name m_stringName
        // gives when formatted with 0.
        run.imageNum.m_listSprite.Add(MakeImage(Make("Digit", combo.transform, Vector3.zero), "combo_0", new Vector2(64f, 64f)));
        run.imageNum.m_anchor = new Vector2(0.5f, 0.5f);
        run.imageNum.m_stringName = "combo_{0}";
        run.imageNum.m_offsetWidth = 2f;

        Button video = MakeButton("VideoButton", panel, new Vector3(280f, 80f, 0f), run.WatchVideo);
        MakeText("VideoLabel", video.transform, Vector3.zero, "FREE COINS");
        run.moveUI = new Transform[] { top.transform, video.transform };

        GameObject wind = Make("WindButton", panel, new Vector3(280f, -350f, 0f));
        MakeImage(wind, "icon_skill1", new Vector2(120f, 120f));
        // The skill button is built by hand rather than with MakeButton. Its click listener is
        // therefore added here, and it shows the skill icon instead of the plain button image.
        SkillButtonUI skill = wind.AddComponent<SkillButtonUI>();
        skill.index = 1;
        skill.skillButton = wind.AddComponent<Button>();
        skill.skillButton.onClick.AddListener(skill.OnSkillClick);
        // The duration and cooldown bars sit 80 and 100 below the icon, each 120 by 12.
        skill.durationImage = MakeImage(Make("DurationBar", wind.transform, new Vector3(0f, -80f, 0f)), "bar", new Vector2(120f, 12f));
        skill.coolDownImage = MakeImage(Make("CooldownBar", wind.transform, new Vector3(0f, -100f, 0f)), "bar", new Vector2(120f, 12f));
        skill.buttonEffect = Make("ReadyGlow", wind.transform, Vector3.zero);
        run.windButton = wind;

        GameObject bottom = Make("BottomUI", panel, new Vector3(0f, -560f, 0f));
        run.bottomUI = bottom;
        run.upgradeProperty = MakeToggle("UpgradeTab", bottom.transform, new Vector3(-180f, 0f, 0f), "UPGRADE");
        // The listeners ignore the new value, so each handler runs whenever its toggle changes, on
        // or off. Both toggles share the ToggleGroup made on BottomUI.
        run.upgradeProperty.onValueChanged.AddListener(on => run.OnUpgradePropertyClick());
        run.purchasePlayer = MakeToggle("CharacterTab", bottom.transform, new Vector3(180f, 0f, 0f), "CHARACTERS");
        run.purchasePlayer.onValueChanged.AddListener(on => run.OnPurchasePlayerClick());
        run.upgradeProperty.group = run.purchasePlayer.group = bottom.AddComponent<ToggleGroup>();
        // BottomPanel, 300 below BottomUI, holds both tab pages. It and the character page start
        // hidden, while the upgrade page stays active inside it.
        run.bottomPanel = Make("BottomPanel", bottom.transform, new Vector3(0f, -300f, 0f));
        run.propertyPanel = Make("PropertyPanel", run.bottomPanel.transform, Vector3.zero);
        run.propertyPanel.AddComponent<UpgradeItemControl>();
        run.purchassePlayerPanel = Make("CharacterPanel", run.bottomPanel.transform, Vector3.zero);
        run.purchassePlayerPanel.AddComponent<ChoosePlayerItemControl>();
        run.purchassePlayerPanel.SetActive(false);
        run.bottomPanel.SetActive(false);

        // A full-screen transparent button that calls HideBottomUI. It is sized to the screen as
        // it is at build time and starts hidden.
        run.maskButton = MakeButton("Mask", panel, Vector3.zero, run.HideBottomUI);
        run.maskButton.GetComponent<RectTransform>().sizeDelta = new Vector2(Screen.width, Screen.height);
        run.maskButton.GetComponent<Image>().color = new Color(0f, 0f, 0f, 0f);
        run.maskButton.gameObject.SetActive(false);

        run.alertTip = MakeAlertTip(panel);
        BuildItemPrefabs();
    }

    void BuildOverPanel(GameObject overObj)
    {
        GameOverPanel over = overObj.AddComponent<GameOverPanel>();
        Transform panel = overObj.transform;
        MakeText("ScoreLabel", panel, new Vector3(0f, 400f, 0f), "SCORE");
        over.totalScoreText = MakeText("TotalScore", panel, new Vector3(0f, 300f, 0f), "0");
        over.scoreText = MakeText("Score", panel, new Vector3(0f, 240f, 0f), "0");
        over.newBest = MakeText("NewBest", panel, new Vector3(0f, 180f, 0f), "NEW BEST!").transform;
        MakeText("CoinsLabel", panel, new Vector3(0f, 80f, 0f), "COINS");
        over.coinText = MakeText("Coins", panel, new Vector3(0f, 20f, 0f), "0");
        over.textRewardCoin = MakeText("RoundCoins", panel, new Vector3(0f, -40f, 0f), string.Empty);
        over.closeButon = MakeButton("AgainButton", panel, new Vector3(-150f, -300f, 0f), over.OnAgainClick);
        MakeText("AgainLabel", over.closeButon.transform, Vector3.zero, "PLAY AGAIN");
        Button reward = MakeButton("RewardButton", panel, new Vector3(150f, -300f, 0f), over.OnRewardClick);
        MakeText("RewardLabel", reward.transform, Vector3.zero, "+200 VIDEO");
        over.rewardButton = reward.transform;
        // Each panel gets its own alert tip.
        over.alertTip = MakeAlertTip(panel);
    }

    void BuildItemPrefabs()
    {
        // Two list-row templates registered as prefabs. Their icon images start without a sprite,
        // so rows print nothing for the icon until one is set.
        GameObject upgrade = Prefab("Prefabs/UIPrefabs/UpgradeItem", "UpgradeItem");
        upgrade.GetComponent<RectTransform>().sizeDelta = new Vector2(680f, 120f);
        UpgradeItem item = upgrade.AddComponent<UpgradeItem>();
        item.iconImage = MakeImage(Make("Icon", upgrade.transform, new Vector3(-280f, 0f, 0f)), null, new Vector2(80f, 80f));
        item.name = MakeText("Name", upgrade.transform, new Vector3(-150f, 20f, 0f), string.Empty);
        item.currentLevel = MakeText("Level", upgrade.transform, new Vector3(-150f, -20f, 0f), string.Empty);
        item.currrentValue = MakeText("Value", upgrade.transform, new Vector3(20f, 0f, 0f), string.Empty);
        item.nextValue = MakeText("Next", upgrade.transform, new Vector3(140f, 0f, 0f), string.Empty);
        item.coinNum = MakeText("Cost", upgrade.transform, new Vector3(260f, 0f, 0f), string.Empty);
        // The whole upgrade row is a button that calls the item's OnClick.
        upgrade.AddComponent<Button>().onClick.AddListener(item.OnClick);

        GameObject choose = Prefab("Prefabs/UIPrefabs/PlayerChooseItem", "PlayerChooseItem");
        ChoosePlayerItem chooseItem = choose.AddComponent<ChoosePlayerItem>();
        chooseItem.iconImage = MakeImage(Make("Icon", choose.transform, new Vector3(-280f, 0f, 0f)), null, new Vector2(80f, 80f));
        chooseItem.nameText = MakeText("Name", choose.transform, new Vector3(-150f, 20f, 0f), string.Empty);
        chooseItem.descText = MakeText("Desc", choose.transform, new Vector3(-150f, -20f, 0f), string.Empty);
        chooseItem.priceText = MakeText("Price", choose.transform, new Vector3(100f, 0f, 0f), string.Empty);
        // The equip and unlock buttons share one spot, (250, 0); the equip button carries both an
        // EQUIPPED and an EQUIP label.
        Button equip = MakeButton("EquipButton", choose.transform, new Vector3(250f, 0f, 0f), chooseItem.EquipClick);
        chooseItem.equipButton = equip.gameObject;
        chooseItem.equipText = MakeText("Equipped", equip.transform, Vector3.zero, "EQUIPPED").gameObject;
        chooseItem.unequipText = MakeText("Equip", equip.transform, Vector3.zero, "EQUIP").gameObject;
        Button unlock = MakeButton("UnlockButton", choose.transform, new Vector3(250f, 0f, 0f), chooseItem.UnlockClick);
        MakeText("UnlockLabel", unlock.transform, Vector3.zero, "UNLOCK");
        chooseItem.unlockButton = unlock.gameObject;
    }

    static AlertTip MakeAlertTip(Transform parent)
    {
        // Made inactive, with empty text at (0, -100) under the given panel.
        GameObject obj = Make("AlertTip", parent, new Vector3(0f, -100f, 0f));
        AlertTip tip = obj.AddComponent<AlertTip>();
        tip.alert = MakeText("Alert", obj.transform, Vector3.zero, string.Empty);
        obj.SetActive(false);
        return tip;
    }

    static GameObject Make(string name, Transform parent, Vector3 localPosition)
    {
        GameObject obj = new GameObject(name);
        // With worldPositionStays false, the new object keeps an identity local rotation and scale
        // instead of being adjusted for the parent's transform; the local position is then set
        // directly.
        obj.transform.SetParent(parent, false);
        obj.transform.localPosition = localPosition;
        return obj;
    }

    /// <summary>A prefab asset registered under its Resources path, built while inactive.</summary>
    static GameObject Prefab(string path, string name)
    {
        // Switched off around the Host.RegisterAsset call, then switched on again. It is never
        // parented, so it stays outside the Scene root.
        GameObject obj = new GameObject(name);
        obj.SetActive(false);
        Host.RegisterAsset(path, obj);
        obj.SetActive(true);
        return obj;
    }

    static Text MakeText(string name, Transform parent, Vector3 localPosition, string text)
    {
        Text t = Make(name, parent, localPosition).AddComponent<Text>();
        t.text = text;
        return t;
    }

    static Image MakeImage(GameObject obj, string sprite, Vector2 size)
    {
        Image image = obj.AddComponent<Image>();
        // A null sprite name leaves the image without a sprite; the size is set on the
        // RectTransform either way.
        if (sprite != null)
            image.sprite = ImageUtil.GetSprite(sprite);
        obj.GetComponent<RectTransform>().sizeDelta = size;
        return image;
    }

    static Button MakeButton(string name, Transform parent, Vector3 localPosition, UnityAction onClick)
    {
        GameObject obj = Make(name, parent, localPosition);
        // Every button gets a 120-by-80 image from the "button" sprite; a null onClick leaves it
        // with no listener.
        MakeImage(obj, "button", new Vector2(120f, 80f));
        Button button = obj.AddComponent<Button>();
        if (onClick != null)
            button.onClick.AddListener(onClick);
        return button;
    }

    static Toggle MakeToggle(string name, Transform parent, Vector3 localPosition, string label)
    {
        GameObject obj = Make(name, parent, localPosition);
        // A 340-by-100 background plus a child label named after the toggle with "Label" appended;
        // no group or listener is set here.
        MakeImage(obj, "button", new Vector2(340f, 100f));
        MakeText(name + "Label", obj.transform, Vector3.zero, label);
        return obj.AddComponent<Toggle>();
    }
}
