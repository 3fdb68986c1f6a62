/*
 * Drives the whole main scene the way a player would. Start resets the engine, builds the scene
 * with MainScene.Build, runs an optional hook, wraps the scene in a Driver and plays half a
 * second. Run then feeds the Driver text commands (swipe, touch, tap, key, wait) and fails on any
 * it rejects, and Screen captures what the Driver prints. Assertions read that text along with the
 * managers' static instances, CommonDefine, PlayerPrefs and the GMGSDK records. Several tests
 * switch off zombie spawning in the hook so only the zombies they create are in play.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The main scene's jobs, through the example's scene builder and driver, as a player runs them.
/// </summary>
public class SceneTests
{
    /// <summary>
    /// The hook runs after Build but before the Driver exists and before any frame, so changes it
    /// makes to managers are in place when they first update. Output goes to TextWriter.Null until
    /// Screen swaps in a writer.
    /// </summary>
    static Driver Start(Action beforeFirstFrame = null)
    {
        TestEngine.Fresh();
        MainScene scene = MainScene.Build();
        if (beforeFirstFrame != null)
            beforeFirstFrame();
        Driver driver = new Driver(scene, TextWriter.Null);
        Host.Run(0.5f);
        return driver;
    }

    static void Run(Driver driver, params string[] commands)
    {
        // Each command must be accepted, and the command is the assert message.
        foreach (string command in commands)
            Assert.True(driver.Execute(command), command);
    }

    static string Screen(Driver driver)
    {
        // Replaces driver.output with a new writer and prints once. Output stays on that writer
        // afterwards, so each call returns only its own print.
        StringWriter screen = new StringWriter();
        driver.output = screen;
        driver.Print();
        return screen.ToString();
    }

    static Zombie[] Zombies()
    {
        return UnityEngine.Object.FindObjectsOfType<Zombie>();
    }

    /// <summary>Spends the round's swipes and spin, then waits for the results to show.</summary>
    static void EndRound(Player player)
    {
        player.touchCount = 0;
        player.currentSpinSpeed = 0f;
        Host.Run(5f);
    }

    [Fact]
    public void StartShowsTheHudTheFirstCharacterAndTheTutorial()
    {
        Driver driver = Start();
        // After the half-second start the game waits in Game_Start with zero coins and best,
        // character 0 unlocked, equipped and shown, and the tutorial finger.
        Assert.Equal(Game_State.Game_Start, CommonDefine.CurrentGameState);
        string screen = Screen(driver);
        Assert.Contains("CoinNum: 0", screen);
        Assert.Contains("BestScore: 0", screen);
        Assert.Contains("Finger: [finger]", screen);
        Assert.StartsWith("Model0", driver.scene.player.model.name);
        Assert.True(PlayerInfoManager.instance.GetPlayerInfoByID(0).IsEquiped);
        Assert.True(PlayerInfoManager.instance.GetPlayerInfoByID(0).IsUnlock);
        Transform finger = GameRunPanel.instance.tutial.finger;
        float x = finger.localPosition.x;
        Host.Run(0.3f);
        // The finger is animated: it moves more than 20 units right within 0.3 s.
        Assert.True(finger.localPosition.x > x + 20f);
    }

    [Fact]
    public void SwipesSpinTheTopStartTheRoundAndDecay()
    {
        Driver driver = Start();
        Player player = driver.scene.player;
        // This first swipe leaves the count at 5 and the game in Game_Start. Only the second swipe
        // below counts.
        Run(driver, "swipe 300 340 0.1");
        Assert.Equal(5, player.touchCount);
        Assert.Equal(Game_State.Game_Start, CommonDefine.CurrentGameState);
        Run(driver, "swipe 40 360 0.1");
        Assert.Equal(Game_State.Game_Run, CommonDefine.CurrentGameState);
        Assert.Equal(4, player.touchCount);
        // The counted swipe starts the round, takes one off the five, sets the spin to about 1090
        // to 1100, shows the wind button, hides the tutorial and starts the bgm clip.
        Assert.InRange(player.currentSpinSpeed, 1090f, 1100f);
        Assert.True(GameRunPanel.instance.windButton.activeSelf);
        Assert.False(GameRunPanel.instance.tutial.gameObject.activeSelf);
        Assert.Equal("bgm", MusicManager.instance.bgAudioSource.clip.name);
        Assert.Contains("SwipesLeft: SWIPES LEFT:4", Screen(driver));
        Run(driver, "wait 7");
        float spin = player.currentSpinSpeed;
        // Seven seconds of decay take the spin under 600. The HUD shows it rounded to a whole
        // number per minute.
        Assert.True(spin < 600f);
        Assert.Contains(string.Format("SpinSpeed: {0:0}/min", spin), Screen(driver));
        Run(driver, "key Q 0.01");
        // The Q key command adds more than 400 to the spin.
        Assert.True(player.currentSpinSpeed > spin + 400f);
    }

    [Fact]
    public void TheTopRollsTowardTheFingerWhileSpinning()
    {
        Driver driver = Start();
        // Before any counted swipe, a touch right of centre does not move the top.
        Run(driver, "touch 600 640 0.5");
        Assert.Equal(0f, driver.scene.player.transform.position.x, 2);
        Run(driver, "swipe 40 360 0.1", "touch 600 640 0.5");
        // Once spinning, the same touch rolls it more than a unit toward +x.
        Assert.True(driver.scene.player.transform.position.x > 1f);
    }

    [Fact]
    public void ZombiesSpawnInWavesAndWalkToTheTop()
    {
        Driver driver = Start();
        Run(driver, "swipe 40 360 0.1", "wait 1");
        // One second into the round exactly one zombie exists, with 30 health.
        Zombie first = Zombies().Single();
        Assert.Equal(30f, first.currentHealth);
        Vector3 top = driver.scene.player.transform.position;
        float distance = Vector3.Distance(first.transform.position, top);
        Run(driver, "wait 1");
        // Within the next second it closes more than one unit on where the top was.
        Assert.True(Vector3.Distance(first.transform.position, top) < distance - 1f);
        Run(driver, "wait 6");
        // Six seconds on, a zombie with 45 health shows a later wave, and the count is within
        // maxMonsterNum.
        Assert.Contains(Zombies(), z => z.currentHealth == 45f);
        Assert.True(Zombies().Length <= MonsterPointerManager.instance.maxMonsterNum);
    }

    [Fact]
    public void WaveHealthStaysAtTheLastWave()
    {
        Driver driver = Start(() =>
        {
            // Two waves with health ratios 1 and 3, one zombie each, and a spawn every 0.01 s, all
            // set before the first frame.
            LevelManager.instance.zombieWave = new[] { new ZombieWave { hpRatio = 1f, zombieMaxNum = 1 }, new ZombieWave { hpRatio = 3f, zombieMaxNum = 1 } };
            MonsterPointerManager.instance.createInterval = 0.01f;
        });
        Run(driver, "swipe 40 360 0.1", "wait 0.3");
        float[] health = MonsterPointerManager.instance.monsterList.Select(m => m.GetComponent<Zombie>().currentHealth).ToArray();
        // Base health 30 times the ratio gives 30 for the first zombie and 90 for the second. The
        // third and fourth, past the last wave, keep its ratio 3.
        Assert.Equal(new[] { 30f, 90f, 90f, 90f }, health.Take(4));
    }

    [Fact]
    public void TheSpinningTopKillsZombiesForScoreAndCoins()
    {
        Driver driver = Start();
        Run(driver, "swipe 40 360 0.1", "wait 6");
        // Six seconds of spinning among spawned zombies yield kills, score and coins. The run
        // panel's coin count matches the manager, and a coin sound was played.
        Assert.True(ScoreManager.instance.GetTempScore() > 0);
        Assert.True(MonsterPointerManager.instance.killMinsterNum > 0);
        Assert.True(CoinManager.instance.GetCurrentCoin() > 0);
        Assert.Equal(CoinManager.instance.GetCurrentCoin(), GameRunPanel.instance.m_GetCoinNum);
        Assert.Contains(MusicManager.instance.openAudioSource.oneShots, c => c.name.StartsWith("coin"));
    }

    [Fact]
    public void HurtShowsBloodThatReturnsToThePool()
    {
        Driver driver = Start();
        Run(driver, "swipe 40 360 0.1");
        // CreateMonster on a spawn point gives a zombie under the test's control. Init(1f) gives
        // it 30 health, as the 25 left after 5 damage shows.
        Zombie zombie = MonsterPointerManager.instance.monsterPoints[0].CreateMonster().GetComponent<Zombie>();
        zombie.Init(1f);
        zombie.ApplyDamage(new DamageInfo(5f, DamageType.AttackDamage, driver.scene.player.gameObject));
        Assert.Equal(25f, zombie.currentHealth);
        BloodEffect blood = UnityEngine.Object.FindObjectOfType<BloodEffect>();
        Assert.NotNull(blood);
        // The blood effect from the hit is back in the pool, inactive, after 2.1 s.
        Host.Run(2.1f);
        Assert.False(blood.gameObject.activeSelf);
    }

    [Fact]
    public void AZombieKilledInContactIsNotHitAgainWhenThePoolBringsItBack()
    {
        Driver driver = Start(() => MonsterPointerManager.instance.openSpawn = false);
        Run(driver, "swipe 40 360 0.1");
        Zombie zombie = MonsterPointerManager.instance.monsterPoints[0].CreateMonster().GetComponent<Zombie>();
        zombie.Init(1f);
        zombie.transform.position = driver.scene.player.transform.position;
        // One frame with the zombie on the top puts them in contact before the killing blow.
        Host.Frame();
        zombie.ApplyDamage(new DamageInfo(100f, DamageType.AttackDamage, driver.scene.player.gameObject));
        Host.Run(1f);
        Assert.False(zombie.gameObject.activeSelf);
        // The pool returns the same zombie object for the next spawn.
        Assert.Same(zombie, MonsterPointerManager.instance.monsterPoints[0].CreateMonster().GetComponent<Zombie>());
        zombie.Init(1f);
        zombie.transform.position = new Vector3(10f, 0f, 0f);
        Host.Run(1f);
        // Re-initialised and moved ten units away, it keeps its full 30 health for a second. The
        // contact from its earlier use is not applied again.
        Assert.Equal(30f, zombie.currentHealth);
    }

    [Fact]
    public void AnIdleZombieFollowsWhenTheTopRollsAway()
    {
        Driver driver = Start(() => MonsterPointerManager.instance.openSpawn = false);
        Run(driver, "swipe 40 360 0.1");
        Zombie zombie = MonsterPointerManager.instance.monsterPoints[0].CreateMonster().GetComponent<Zombie>();
        zombie.Init(100f);
        zombie.transform.position = new Vector3(-2.5f, 0f, 0f);
        Run(driver, "wait 0.5");
        // Placed 2.5 units left of the top and given 0.5 s, the zombie is in Idle.
        Assert.Equal(EnemyState.Idle, zombie.nextState);
        Run(driver, "touch 700 640 1", "wait 2");
        Assert.True(driver.scene.player.transform.position.x > 5f);
        // The far-right touch rolls the top past x = 5, and the idle zombie follows beyond x = 1.
        Assert.True(zombie.transform.position.x > 1f);
    }

    [Fact]
    public void ThreeQuickKillsShowTheComboDigitsForAWhile()
    {
        Driver driver = Start();
        Run(driver, "swipe 40 360 0.1");
        for (int i = 0; i < 3; i++)
        {
            // Three zombies from three spawn points, each killed outright 0.1 s apart.
            Zombie zombie = MonsterPointerManager.instance.monsterPoints[i].CreateMonster().GetComponent<Zombie>();
            zombie.Init(1f);
            zombie.ApplyDamage(new DamageInfo(100f, DamageType.AttackDamage, driver.scene.player.gameObject));
            Host.Run(0.1f);
        }
        Assert.Equal(3, CommonDefine.ComboNum);
        Assert.Contains("Digit: [combo_3]", Screen(driver));
        // sliderValue is the combo display time: after that many seconds the digit is gone.
        Host.Run(GameRunPanel.instance.sliderValue);
        Assert.DoesNotContain("Digit:", Screen(driver));
    }

    [Fact]
    public void TheRoundEndsWithResultsAndANewBest()
    {
        Driver driver = Start(() => MonsterPointerManager.instance.openSpawn = false);
        Player player = driver.scene.player;
        // Five counted swipes use up the round's five.
        Run(driver, "swipe 40 360 0.1", "swipe 40 360 0.1", "swipe 40 360 0.1", "swipe 40 360 0.1", "swipe 40 360 0.1");
        ScoreManager.instance.AddTempScore(3);
        Assert.Equal(0, player.touchCount);
        // 20 s covers the spin running down and the results appearing.
        Run(driver, "wait 20");
        Assert.Equal(Game_State.Game_Over, CommonDefine.CurrentGameState);
        string screen = Screen(driver);
        Assert.Contains("TotalScore: 3", screen);
        Assert.Equal("3", GameOverPanel.instance.scoreText.text);
        Assert.Contains("NewBest: NEW BEST!", screen);
        Assert.Contains("RoundCoins: +0", screen);
        Assert.Contains("AgainButton", screen);
        Assert.Contains("RewardButton", screen);
        Assert.Equal(3, ScoreManager.instance.GetSingleHighScore());
        // From a best of 0, the score of 3 is a new best. The running total across rounds is
        // stored in PlayerPrefs under _Total_Score.
        Assert.Equal(3, PlayerPrefs.GetInt("_Total_Score"));
    }

    [Fact]
    public void TheBestIsOnlyReplacedWhenStrictlyBeaten()
    {
        Driver driver = Start(() => MonsterPointerManager.instance.openSpawn = false);
        // The best is set to 5 before the first frame.
        ScoreManager.instance.SetSingleHighScore(5);
        Run(driver, "swipe 40 360 0.1");
        ScoreManager.instance.AddTempScore(5);
        EndRound(driver.scene.player);
        // Equalling the best with 5 is not a new best.
        Assert.DoesNotContain("NEW BEST", Screen(driver));
        Run(driver, "tap AgainButton", "swipe 40 360 0.1");
        ScoreManager.instance.AddTempScore(6);
        EndRound(driver.scene.player);
        Assert.Contains("NEW BEST", Screen(driver));
        // Beating it with 6 is, and the total adds both rounds: 5 + 6 = 11.
        Assert.Contains("TotalScore: 11", Screen(driver));
        Assert.Equal(6, ScoreManager.instance.GetSingleHighScore());
        Assert.Equal(11, PlayerPrefs.GetInt("_Total_Score"));
    }

    [Fact]
    public void PlayAgainClearsTheZombiesAndResetsTheRound()
    {
        Driver driver = Start();
        Player player = driver.scene.player;
        Run(driver, "swipe 40 360 0.1", "wait 3");
        Assert.NotEmpty(Zombies());
        EndRound(player);
        Run(driver, "tap AgainButton");
        // Play Again removes every zombie, zeroes the round's score, restores the five swipes and
        // returns to Game_Start with the tutorial.
        Assert.Empty(Zombies());
        Assert.Equal(0, ScoreManager.instance.GetTempScore());
        Assert.Equal(5, player.touchCount);
        Assert.Equal(Game_State.Game_Start, CommonDefine.CurrentGameState);
        Assert.Contains("Finger: [finger]", Screen(driver));
    }

    [Fact]
    public void RewardVideosGiveCoinsOnlyWhenWatched()
    {
        Driver driver = Start();
        // Before any resultCode is set here, the video pays 200 coins and shows the reward alert.
        Run(driver, "tap VideoButton");
        Assert.Equal(200, CoinManager.instance.GetCurrentCoin());
        Assert.Contains("Alert: Congratuations! / You get 200 coins reward", Screen(driver));
        GMGSDK.resultCode = AdPlayResultCode.AdNotCompleted;
        // An unfinished video pays nothing.
        Run(driver, "tap VideoButton");
        Assert.Equal(200, CoinManager.instance.GetCurrentCoin());
        GMGSDK.resultCode = AdPlayResultCode.Success;
        Run(driver, "swipe 40 360 0.1");
        EndRound(driver.scene.player);
        // The results screen's reward button pays another 200, and the coin panel shows 400.
        Run(driver, "tap RewardButton");
        Assert.Equal(400, CoinManager.instance.GetCurrentCoin());
        Assert.Contains("Coins: 400", Screen(driver));
    }

    [Fact]
    public void UpgradesListTheFivePropertiesAndBuyTheNextLevel()
    {
        Driver driver = Start();
        CoinManager.instance.SetCurrentCoin(100);
        Run(driver, "tap UpgradeTab");
        UpgradeItem[] items = UnityEngine.Object.FindObjectsOfType<UpgradeItem>();
        // Five upgrade items, in this order. The screen shows a value of 110.0, which the first
        // item raises to 120.0 at level 2.
        Assert.Equal(new[] { "Attack", "Spin Speed", "Resistance", "Damage Radius", "Crit Rate" }, items.Select(i => i.name.text));
        Assert.Contains("Value: 110.0", Screen(driver));
        Run(driver, "tap UpgradeItem 1");
        // Level 2 of the first item costs 20 coins (100 to 80), and the HUD coin text updates as
        // well.
        Assert.Equal(80, CoinManager.instance.GetCurrentCoin());
        Assert.Equal("Level:2", items[0].currentLevel.text);
        Assert.Equal("120.0", items[0].currrentValue.text);
        Assert.Equal("80", GameRunPanel.instance.coinNum.text);
    }

    [Fact]
    public void UpgradeBranchesCapShortOfCoinsAndVideoOffer()
    {
        Driver driver = Start();
        Run(driver, "tap UpgradeTab");
        Run(driver, "tap UpgradeItem 1");
        // With no coins, the first item stays at level 1 and nothing is spent.
        Assert.Equal(0, CoinManager.instance.GetCurrentCoin());
        Assert.Equal("Level:1", UnityEngine.Object.FindObjectsOfType<UpgradeItem>()[0].currentLevel.text);
        Run(driver, "tap UpgradeItem 5");
        // Item 5 tapped with no coins brings in 200 coins instead.
        Assert.Equal(200, CoinManager.instance.GetCurrentCoin());
        Run(driver, "tap UpgradeItem 4", "tap UpgradeItem 4");
        UpgradeItem radius = UnityEngine.Object.FindObjectsOfType<UpgradeItem>()[3];
        Assert.Equal("Level:3", radius.currentLevel.text);
        // Two buys take item 4 to level 3, its cap, where the price reads Full Level.
        Assert.Equal("Full Level", radius.coinNum.text);
        int coins = CoinManager.instance.GetCurrentCoin();
        Run(driver, "tap UpgradeItem 4");
        // At the cap a tap spends nothing and the level stays.
        Assert.Equal(coins, CoinManager.instance.GetCurrentCoin());
        Assert.Equal("Level:3", radius.currentLevel.text);
        Run(driver, "tap UpgradeItem 5");
        // Item 5 can then be bought up to level 2.
        Assert.Equal("Level:2", UnityEngine.Object.FindObjectsOfType<UpgradeItem>()[4].currentLevel.text);
    }

    [Fact]
    public void CharactersUnlockWithCoinsOrAVideoAndEquip()
    {
        Driver driver = Start();
        Run(driver, "tap CharacterTab", "tap UnlockButton");
        // Unlocking with no coins brings in 200 coins but leaves character 1 locked.
        Assert.Equal(200, CoinManager.instance.GetCurrentCoin());
        Assert.False(PlayerInfoManager.instance.GetPlayerInfoList()[1].IsUnlock);
        CoinManager.instance.SetCurrentCoin(300);
        Run(driver, "tap UnlockButton");
        // At 300 coins the unlock takes all 300 and unlocks character 1.
        Assert.Equal(0, CoinManager.instance.GetCurrentCoin());
        Assert.True(PlayerInfoManager.instance.GetPlayerInfoList()[1].IsUnlock);
        Assert.Equal("0", GameRunPanel.instance.coinNum.text);
        // Equipping the second entry switches the user to 1, swaps the model and unequips
        // character 0. Only one entry then reads EQUIPPED, and another offers EQUIP.
        Run(driver, "tap EquipButton 2");
        Assert.Equal(1, UserDefine.UserID);
        Assert.StartsWith("Model1", driver.scene.player.model.name);
        Assert.False(PlayerInfoManager.instance.GetPlayerInfoList()[0].IsEquiped);
        string screen = Screen(driver);
        Assert.Equal(1, screen.Split("Equipped: EQUIPPED").Length - 1);
        Assert.Contains("Equip: EQUIP", screen);
        Run(driver, "tap UpgradeTab");
        // Upgrade values follow the equipped character: 165.0 shows where character 0 showed
        // 110.0.
        Assert.Contains("Value: 165.0", Screen(driver));
    }

    [Fact]
    public void TheTabsSlideTheBottomPanelUpAndTheMaskSlidesItDown()
    {
        Driver driver = Start();
        GameRunPanel run = GameRunPanel.instance;
        float y = run.bottomUI.transform.localPosition.y;
        Run(driver, "tap CharacterTab");
        // A tab raises the bottom UI by 450 and shows the mask.
        Assert.Equal(y + 450f, run.bottomUI.transform.localPosition.y, 1);
        Assert.True(run.maskButton.gameObject.activeSelf);
        Run(driver, "tap UpgradeTab");
        Assert.True(run.propertyPanel.activeInHierarchy);
        // Each tab shows its own panel and hides the other one.
        Assert.False(run.purchassePlayerPanel.activeSelf);
        Run(driver, "tap CharacterTab");
        Assert.True(run.purchassePlayerPanel.activeInHierarchy);
        Assert.False(run.propertyPanel.activeSelf);
        Run(driver, "tap Mask");
        // The mask moves the bottom UI back to where it started, hides the bottom panel and hides
        // itself.
        Assert.Equal(y, run.bottomUI.transform.localPosition.y, 1);
        Assert.False(run.bottomPanel.activeSelf);
        Assert.False(run.maskButton.gameObject.activeSelf);
        Run(driver, "tap CharacterTab");
        Assert.True(run.purchassePlayerPanel.activeInHierarchy);
        // Reopening through the character tab shows its panel with its toggle on.
        Assert.True(run.purchasePlayer.isOn);
    }

    [Fact]
    public void TheWindBladeBoostsTheTopThenCoolsDown()
    {
        Driver driver = Start(() => MonsterPointerManager.instance.openSpawn = false);
        Player player = driver.scene.player;
        float attack = player.attackValue;
        Run(driver, "swipe 40 360 0.1", "tap WindButton");
        Assert.NotNull(player.GetComponent<WindCutSkill>());
        // The wind blade adds its component to the player, triples attack, stretches the damage
        // collider to (2,1,1), sets no-resistance and plays the skill sound.
        Assert.Equal(attack * 3f, player.attackValue);
        Assert.Equal(new Vector3(2f, 1f, 1f), player.damageCubeCollider.localScale);
        Assert.True(player.isNoRestance);
        Assert.Contains("skill", MusicManager.instance.openAudioSource.oneShots.Select(c => c.name));
        SkillButtonUI skill = GameRunPanel.instance.windButton.GetComponent<SkillButtonUI>();
        Assert.False(skill.skillButton.enabled);
        // While it lasts, the button is disabled and the duration image is partly filled, between
        // 0.5 and 0.99.
        Assert.InRange(skill.durationImage.fillAmount, 0.5f, 0.99f);
        Run(driver, "wait 5.5");
        Assert.Null(player.GetComponent<WindCutSkill>());
        Assert.Equal(attack, player.attackValue);
        Assert.Equal(Vector3.one, player.damageCubeCollider.localScale);
        // After 5.5 s the skill has ended: the component is removed and every boost undone, while
        // the cooldown image is still below full.
        Assert.False(player.isNoRestance);
        Assert.True(skill.coolDownImage.fillAmount < 1f);
        Run(driver, "wait 10");
        Assert.True(skill.skillButton.enabled);
        // Ten seconds later the cooldown is over: the button is enabled again and its image is
        // full.
        Assert.Equal(1f, skill.coolDownImage.fillAmount);
    }

    [Fact]
    public void SpinSoundPitchFollowsTheSpin()
    {
        Driver driver = Start();
        Run(driver, "swipe 40 360 0.1");
        Assert.True(MusicManager.instance.bgAudioSource.loop && MusicManager.instance.bgAudioSource.isPlaying);
        Assert.Contains("open", MusicManager.instance.openAudioSource.oneShots.Select(c => c.name));
        Player player = driver.scene.player;
        // Pitch is (spin + 500) / 1000. At a spin of about 1095 that is about 1.6, compared to one
        // decimal.
        Assert.Equal((player.currentSpinSpeed + 500f) / 1000f, MusicManager.instance.spinSoundAudio.pitch, 1);
    }

    [Fact]
    public void ThePromotionButtonShowsItsIconAndForwardsTheTap()
    {
        // A unique icon file in the temp folder with three bytes of content.
        string icon = Path.Combine(Path.GetTempPath(), "promo-icon-" + Guid.NewGuid().ToString("N") + ".png");
        File.WriteAllBytes(icon, new byte[] { 1, 2, 3 });
        TestEngine.Fresh();
        // The promotion list, an id, a title and an icon URL separated by |, is set after Fresh
        // and before Build. That is why this test builds the scene itself instead of calling
        // Start, whose hook runs only after Build.
        Environment.SetEnvironmentVariable("GMGSDK_PROMOTIONS", "7|Other Game|file://" + icon);
        Driver driver = new Driver(MainScene.Build(), TextWriter.Null);
        Host.Run(0.5f);
        string screen = Screen(driver);
        Assert.Contains("AdButton: [picture]", screen);
        Assert.Contains("AdTitle: Other Game", screen);
        // Showing the promotion records an impression at position 1 for id 7, and the icon is
        // written to the ImageCache folder.
        Assert.Contains("impression pos=1 id=7", GMGSDK.records);
        Assert.True(Directory.GetFiles(Path.Combine(Application.persistentDataPath, "ImageCache")).Length > 0);
        Run(driver, "tap AdButton");
        // Tapping the button records a click for the same id and position.
        Assert.Contains("click pos=1 id=7", GMGSDK.records);
        // A tap on the detail panel before it has promotion data does nothing.
        new GameObject("AdDetail").AddComponent<LTAdDetilUI>().OnClickAdButton();
    }

    [Fact]
    public void QuitEndsTheProgram()
    {
        Driver driver = Start();
        Run(driver, "tap QuitButton");
        // Tapping the quit button sets the host's quit request.
        Assert.True(Host.quitRequested);
    }
}
