/*
 * These checks play the game's scenes through the same typed lines the example host reads, and
 * they check what the objects show and what the player loop prints. The constructor clears the
 * prefs and resets the game's static fields for each check. Each check loads a scene at a chosen
 * mode and level, plays lines through Program.Play, and reads state back through FindObjectOfType,
 * by object name, or from captured console output. The checks run one at a time because the object
 * list, the prefs and the statics are shared by the whole process.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The scenes, the prefs and the scripts' static fields are shared, as in the game.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each part of the game played through the example's scenes and typed taps, then the rules that
/// it rests on.
/// </summary>
public class GameTests
{
    /// <summary>
    /// Everything printed since the constructor collects here, so Contains checks also see lines
    /// from earlier loads in the same check.
    /// </summary>
    readonly StringWriter output = new StringWriter();

    /// <summary>
    /// The prefs and the scripts' static fields are cleared so that no check starts from another's
    /// state. The scenes are registered again, and console output, Player.Print included, goes into
    /// the writer.
    /// </summary>
    public GameTests()
    {
        PlayerPrefs.DeleteAll();
        LevelSelection.currentMode = LevelSelection.currentLevel = 0;
        UiManager.fromGP = false;
        MechanicHandler.tyreMode = false;
        Scenes.Register();
        Console.SetOut(output);
    }

    string Printed => output.ToString();

    /// <summary>
    /// Mode and level are set before the build so that the scene's scripts can read them in Start;
    /// two frames then wake and start the scene, as the host does.
    /// </summary>
    static void Load(string scene, int mode = 0, int level = 0)
    {
        (LevelSelection.currentMode, LevelSelection.currentLevel) = (mode, level);
        Player.Load(scene);
        Player.Run(2 * Player.frameTime);
    }

    /// <summary>
    /// Each line runs through Program.Play, with its two frames after each tap. Unlike in the host,
    /// an exception here is not caught, so it fails the check.
    /// </summary>
    static void Play(params string[] lines)
    {
        foreach (var line in lines)
            Program.Play(line);
    }

    /// <summary>
    /// Only objects active in the hierarchy are searched; null means no such script is live, which
    /// shows whether a scene has loaded.
    /// </summary>
    static T Get<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();

    /// <summary>
    /// Every object, on or off, is searched by name; the first match wins, and a missing name
    /// throws.
    /// </summary>
    static GameObject Find(string name) => Player.objects.First(g => g.name == name);

    /// <summary>
    /// Names are separated by spaces, and activeSelf is read rather than the hierarchy, so an
    /// object that is on under a hidden parent still counts as shown.
    /// </summary>
    static void AssertShown(string shown, string hidden = "")
    {
        foreach (var name in shown.Split(' ', StringSplitOptions.RemoveEmptyEntries))
            Assert.True(Find(name).activeSelf, name + " should show");
        foreach (var name in hidden.Split(' ', StringSplitOptions.RemoveEmptyEntries))
            Assert.False(Find(name).activeSelf, name + " should be hidden");
    }

    /// <summary>
    /// (false, false, true) is an open level with its next button, (true, true, false) a locked
    /// level with the video offer, and (true, false, false) a locked level without the offer.
    /// </summary>
    static (bool locked, bool offered, bool next) LockState() =>
        (Find("levelLockImg").activeSelf, Find("unlockImg").activeSelf, Find("nextBtn").activeSelf);

    /// <summary>
    /// The mechanic enters the pick zone, opens the tools and picks one, then three seconds (96
    /// frames) pass for the pick to finish.
    /// </summary>
    static void PickAtTheTable(string tool) =>
        Play("MechanicHandler.OnTriggerEnter pickZone", "MechanicHandler.PickToolsBtn", "MechanicHandler.PickTool " + tool, "wait 3");

    [Fact]
    public void MenuStartRegistersLoadsAndShowsAdsOnlyAfterTheFirstCycle()
    {
        PlayerPrefs.SetFloat("Music", 0.5f);
        PlayerPrefs.SetInt("Controls", 2);
        Load("MainMenu");
        var menu = Get<MainMenu>();
        Assert.Contains("notification registered\nad loaded: interstitial", Printed);
        Assert.DoesNotContain("ad shown", Printed);
        // With no Sound pref saved, the menu's sound source and slider are expected at full
        // volume, 1.
        Assert.Equal((0.5f, 0.5f, 1f, 1f), (menu.musicSource.volume, menu.musicSlider.value, menu.soundSource.volume, menu.soundSlider.value));
        // The saved Controls value 2 marks the third control as pressed.
        Assert.Equal(new[] { "control0", "control1", "pressedControl2" }, menu.Controls.Select(c => c.sprite.name));
        PlayerPrefs.SetInt("FirstCycle", 1);
        Load("MainMenu");
        // Once FirstCycle is 1, a second load places and shows the banner, then shows the
        // interstitial, in that order.
        Assert.Contains("ad placed: banner at TopLeft\nad shown: banner\nad shown: interstitial", Printed);
    }

    [Fact]
    public void PlayOpensTheLevelSelection()
    {
        Load("MainMenu");
        // PlayClick asks for the scene; the first of the tap's two frames loads it and the second
        // starts it.
        Play("MainMenu.PlayClick");
        Assert.NotNull(Get<LevelSelection>());
    }

    [Fact]
    public void ExitShowsTheInterstitialAndTheExitScreenThenQuits()
    {
        Load("MainMenu");
        Play("MainMenu.ExitBtnClick");
        Assert.Contains("ad shown: interstitial\nExitScreen on", Printed);
        // Close takes a GameObject, named here and found whether it is on or off.
        Play("MainMenu.Close ExitScreen");
        AssertShown("", "ExitScreen");
        Play("MainMenu.ExitChoice");
        // Quit only prints, so the run goes on after it.
        Assert.EndsWith("quit\n", Printed);
    }

    [Fact]
    public void SettingsSaveTheSlidersAndTheControl()
    {
        Load("MainMenu");
        var menu = Get<MainMenu>();
        Play("MainMenu.SettingBtnClick");
        AssertShown("SettingScreen");
        (menu.musicSlider.value, menu.soundSlider.value) = (0.25f, 0.75f);
        Play("MainMenu.ChangeMusic", "MainMenu.ChangeSound", "MainMenu.ChangeControl 1");
        Assert.Equal((0.25f, 0.25f, 0.75f, 0.75f), (PlayerPrefs.GetFloat("Music"), menu.musicSource.volume, PlayerPrefs.GetFloat("Sound"), menu.soundSource.volume));
        // ChangeControl 1 presses only the second control and gives the others their unpressed
        // sprites.
        Assert.Equal(new[] { "control0", "pressedControl1", "control2" }, menu.Controls.Select(c => c.sprite.name));
        Assert.Equal(1, PlayerPrefs.GetInt("Controls"));
    }

    [Fact]
    public void LinksOpenTheStorePagesAndTheGivenUrl()
    {
        Load("MainMenu");
        Play("MainMenu.RateUs", "MainMenu.Moreapps", "MainMenu.GameLink https://example.com/game");
        Assert.Contains("open market://details?id=com.example.busgame", Printed);
        Assert.Contains("open market://search?q=pub:ExampleGames", Printed);
        Assert.Contains("open https://example.com/game", Printed);
    }

    [Fact]
    public void RemoveAdsHidesItsButton()
    {
        Load("MainMenu");
        AssertShown("removeAdBtn");
        PlayerPrefs.SetInt("RemoveAds", 1);
        // No tap happens here: the button is expected to hide within four frames of the pref being
        // set.
        Play("wait 0.1");
        AssertShown("", "removeAdBtn");
    }

    [Fact]
    public void LevelSelectionStartReadsTheVolumesAndShowsTheInterstitialAfterTheFirstCycle()
    {
        PlayerPrefs.SetFloat("Music", 0.5f);
        Load("LevelSelection");
        var levels = Get<LevelSelection>();
        // Sound has no saved value, so the level selection reads 0, where the menu showed 1.
        Assert.Equal((0.5f, 0f), (levels.musicSource.volume, levels.soundSource.volume));
        Assert.DoesNotContain("ad shown", Printed);
        AssertShown("ModeScreen");
        PlayerPrefs.SetInt("FirstCycle", 1);
        Load("LevelSelection");
        Assert.Contains("ad shown: interstitial", Printed);
    }

    [Fact]
    public void ModeLocksLiftAtSevenAndTwelveUnlocked()
    {
        // Each row is an Unlocked value with the locks expected on and off: 6 keeps both, 7 lifts
        // mode 1's lock, and 12 lifts mode 2's as well. Each load reads the pref anew.
        foreach (var (unlocked, shown, hidden) in new[] { (6, "modeLock1 modeLock2", ""), (7, "modeLock2", "modeLock1"), (12, "", "modeLock1 modeLock2") })
        {
            PlayerPrefs.SetInt("Unlocked", unlocked);
            Load("LevelSelection");
            AssertShown(shown, hidden);
        }
    }

    [Fact]
    public void BackFromGameplayShowsThePlayedModeAndLevel()
    {
        // Modes 0 and 1 come back to their own panels. Mode 2, the test drive, comes back on mode
        // 0's panel with currentMode 0, as the assert below checks.
        foreach (var (mode, level, panel) in new[] { (0, 6, "modePanel0"), (1, 7, "modePanel1"), (2, 0, "modePanel0") })
        {
            UiManager.fromGP = true;
            Load("LevelSelection", mode, level);
            Assert.False(UiManager.fromGP);
            AssertShown(panel, "ModeScreen");
            Assert.Equal(panel, "modePanel" + LevelSelection.currentMode);
            Assert.Equal("Objective of level " + level, Get<LevelSelection>().objectiveTxt.text);
        }
    }

    [Fact]
    public void ModeSelectOpensTheHighestUnlockedLevel()
    {
        // With nine unlocked, mode 1 opens level 9, the highest unlocked level, on its own image,
        // levelImage2, and shows it open.
        PlayerPrefs.SetInt("Unlocked", 9);
        Load("LevelSelection");
        Play("LevelSelection.ModeSelect 1");
        var levels = Get<LevelSelection>();
        Assert.Equal((1, 9), (LevelSelection.currentMode, LevelSelection.currentLevel));
        Assert.Equal(("mode1", "level9"), (levels.ModeName.GetComponent<Image>().sprite.name, levels.levelImage2.sprite.name));
        AssertShown("modePanel1", "ModeScreen");
        Assert.Equal((false, false, true), LockState());
    }

    [Fact]
    public void ModeZeroBrowsingShowsEachLevelOpenOfferedOrLocked()
    {
        // With levels 0 and 1 unlocked, mode 0 opens level 1. Right goes to level 2, which is
        // locked but offered for a video as the level just past the highest unlocked one. Right
        // again goes to level 3, locked with no offer, and two lefts return to the open level 1.
        PlayerPrefs.SetInt("Unlocked", 1);
        Load("LevelSelection");
        var levels = Get<LevelSelection>();
        Play("LevelSelection.ModeSelect 0", "LevelSelection.RightBtnClick");
        Assert.Equal(("level2", "Objective of level 2"), (levels.levelImage.sprite.name, levels.objectiveTxt.text));
        Assert.Equal((true, true, false), LockState());
        Play("LevelSelection.RightBtnClick");
        Assert.Equal((true, false, false), LockState());
        Play("LevelSelection.LeftBtnClick", "LevelSelection.LeftBtnClick");
        Assert.Equal(("level1", (false, false, true)), (levels.levelImage.sprite.name, LockState()));
    }

    [Fact]
    public void ModeOneBrowsingShowsItsLevels()
    {
        PlayerPrefs.SetInt("Unlocked", 8);
        Load("LevelSelection");
        var levels = Get<LevelSelection>();
        // Mode 1's browser uses the M2 buttons and levelImage2. From level 8, right gives level 9,
        // locked and offered, and two lefts give level 7, which is open.
        Play("LevelSelection.ModeSelect 1", "LevelSelection.RightBtnClickM2");
        Assert.Equal(("level9", "Objective of level 9"), (levels.levelImage2.sprite.name, levels.objectiveTxt.text));
        Assert.Equal((true, true, false), LockState());
        Play("LevelSelection.LeftBtnClickM2", "LevelSelection.LeftBtnClickM2");
        Assert.Equal(("level7", (false, false, true)), (levels.levelImage2.sprite.name, LockState()));
    }

    [Fact]
    public void BrowsersWrapAtTheEndsOfTheirMode()
    {
        PlayerPrefs.SetInt("Unlocked", 7);
        Load("LevelSelection");
        // With seven unlocked, mode 0 opens level 0; left from 0 wraps to 6, and right from 6
        // wraps back to 0. Mode 1 opens level 7, wraps left to 11 and right back to 7.
        Play("LevelSelection.ModeSelect 0", "LevelSelection.LeftBtnClick");
        Assert.Equal(6, LevelSelection.currentLevel);
        Play("LevelSelection.RightBtnClick");
        Assert.Equal(0, LevelSelection.currentLevel);
        Play("LevelSelection.BackMode", "LevelSelection.ModeSelect 1", "LevelSelection.LeftBtnClickM2");
        Assert.Equal(11, LevelSelection.currentLevel);
        Play("LevelSelection.RightBtnClickM2");
        Assert.Equal(7, LevelSelection.currentLevel);
    }

    [Fact]
    public void ModeSelectFallsBackWhenEveryLevelOfTheModeIsOpen()
    {
        // When the highest unlocked level lies past the end of the mode (mode 0 at 7, mode 1 at
        // 12), the mode opens on its first level instead: 0 and 7.
        PlayerPrefs.SetInt("Unlocked", 7);
        Load("LevelSelection");
        Play("LevelSelection.ModeSelect 0");
        Assert.Equal(0, LevelSelection.currentLevel);
        PlayerPrefs.SetInt("Unlocked", 12);
        Play("LevelSelection.BackMode", "LevelSelection.ModeSelect 1");
        Assert.Equal((7, "level7"), (LevelSelection.currentLevel, Get<LevelSelection>().levelImage2.sprite.name));
    }

    [Fact]
    public void ModeSelectShowsTheLockStateOfTheLevelItOpens()
    {
        PlayerPrefs.SetInt("Unlocked", 1);
        Load("LevelSelection");
        // After browsing to level 3, going back and choosing the mode again opens level 1 and
        // shows it open, not with level 3's lock.
        Play("LevelSelection.ModeSelect 0", "LevelSelection.RightBtnClick", "LevelSelection.RightBtnClick", "LevelSelection.BackMode", "LevelSelection.ModeSelect 0");
        Assert.Equal("level1", Get<LevelSelection>().levelImage.sprite.name);
        Assert.Equal((false, false, true), LockState());
    }

    [Fact]
    public void NextOpensGamePlayAfterFourSecondsAndTheTestDriveAfterTwo()
    {
        Load("LevelSelection");
        // The tap's two frames plus 122 for "wait 3.8" make 124 frames, or 3.875 s, so GamePlay
        // has not loaded yet. "wait 0.2" adds 7 frames, reaching 4.09 s, past the four seconds.
        Play("LevelSelection.ModeSelect 0", "LevelSelection.NextClick", "wait 3.8");
        AssertShown("loading");
        Assert.Null(Get<LevelManager>());
        Play("wait 0.2");
        Assert.NotNull(Get<LevelManager>());
        Load("LevelSelection");
        // For the test drive, two frames plus 58 make 1.875 s, short of two seconds, and 7 more
        // frames pass it; it plays mode 2, level 0.
        Play("LevelSelection.TestDriveMode", "wait 1.8");
        Assert.Null(Get<LevelManager>());
        Play("wait 0.2");
        Assert.Equal((2, 0), (LevelSelection.currentMode, LevelSelection.currentLevel));
        AssertShown("testBus");
    }

    [Fact]
    public void BackModeShowsTheModesAndBackOpensTheMenu()
    {
        Load("LevelSelection");
        Play("LevelSelection.ModeSelect 0", "LevelSelection.BackMode");
        AssertShown("ModeScreen", "modePanel0");
        Play("LevelSelection.BackBtn");
        Assert.NotNull(Get<MainMenu>());
    }

    [Fact]
    public void RewardedVideoUnlocksTheOfferedLevel()
    {
        Load("LevelSelection");
        // The handler's video finishes loading a second after its Start, and only a few frames
        // have run here, so the not-loaded screen shows. After closing it and waiting a second
        // more, the reward screen opens instead.
        Play("LevelSelection.ModeSelect 0", "LevelSelection.RightBtnClick", "RewardVideoLevels.CheckVideoLoaded");
        AssertShown("notLoadedScreen", "RewardScreen");
        Play("LevelSelection.Close notLoadedScreen", "wait 1", "RewardVideoLevels.CheckVideoLoaded");
        AssertShown("RewardScreen");
        // Watching unlocks level 1, the offered level, closes both screens and shows the level
        // open. The next video loads only a second later, so watching again at once finds none.
        Play("RewardVideoLevels.WatchVideo");
        Assert.Equal(1, PlayerPrefs.GetInt("Unlocked"));
        AssertShown("", "RewardScreen notLoadedScreen");
        Assert.Equal((false, false, true), LockState());
        Play("RewardVideoLevels.WatchVideo");
        AssertShown("notLoadedScreen");
    }

    [Fact]
    public void GamePlayStartSetsUpTheModeAndLevel()
    {
        Load("GamePlay");
        // Level 0 of mode 0 shows its first phase and two driving objects; drivingObject2 counts
        // as shown although its panel is hidden, because activeSelf is read. The touch camera
        // turns on within 8 seconds.
        AssertShown("phase0_0 drivingObject0 drivingObject2", "drivingPanel rpmSlider touchCam mechanic testBus");
        Play("wait 8");
        AssertShown("touchCam");
        Load("GamePlay", 0, 3);
        // Level 3 also shows the panel, the rpm slider and the infrared button, and hides the
        // first driving object.
        AssertShown("phase0_3 drivingObject2 drivingPanel rpmSlider infraRedBtn touchCam", "drivingObject0");
        Load("GamePlay", 1, 11);
        // Level 11 is mode 1's phase 4 (11 - 7), and only the fifth tool button is made
        // interactable.
        AssertShown("phase1_4 mechanic", "phase1_0 testBus");
        Assert.Equal(new[] { false, false, false, false, true }, Enumerable.Range(0, 5).Select(i => Find("toolBtn" + i).GetComponent<Button>().interactable));
        Load("GamePlay", 2, 0);
        AssertShown("phase2_0 testBus", "dummyBus mechanic");
        // The test drive hides the dummy bus and enables the door animation, which the scene built
        // disabled.
        Assert.True(Get<LevelManager>().doorAnim.enabled);
    }

    [Fact]
    public void DrivingTasksCompleteTheLevelAndOpenTheNext()
    {
        Load("GamePlay");
        // Three tasks finish level 0's phase, whose totalTasks is 3. levelComplete follows four
        // seconds after the third: it is hidden at 3.875 s and shown after 0.2 s more.
        // ShowLevelComplete raises Unlocked to currentLevel + 1, which is 1, and sets FirstCycle.
        Play("LevelManager.TaskDone", "LevelManager.TaskDone", "LevelManager.TaskDone", "wait 3.8");
        AssertShown("", "levelComplete");
        Play("wait 0.2");
        AssertShown("levelComplete");
        Assert.Equal((1, 1), (PlayerPrefs.GetInt("Unlocked"), PlayerPrefs.GetInt("FirstCycle")));
    }

    [Fact]
    public void TaskDoneCompletesOnlyAtTotalTasksAfterItsDelay()
    {
        PlayerPrefs.SetInt("Unlocked", 5);
        foreach (var (level, revealed) in new[] { (1, "rpmSlider"), (2, "infraRedBtn") })
        {
            Load("GamePlay", 0, level);
            // Two tasks of three and nine seconds change nothing. The third reveals the slider or
            // button and completes the level eight seconds later: it is not done at 2 + 250 frames
            // (7.875 s), but it is after 7 more (8.09 s).
            Play("LevelManager.TaskDone", "LevelManager.TaskDone", "wait 9");
            AssertShown("", revealed + " levelComplete");
            Play("LevelManager.TaskDone", "wait 7.8");
            AssertShown(revealed, "levelComplete");
            Play("wait 0.2");
            AssertShown("levelComplete");
        }
        // Level 2 is still loaded here, with its screen hidden by hand. A fourth task past
        // totalTasks does not complete it again, and Unlocked stays 5, since 3 is below 5.
        Find("levelComplete").SetActive(false);
        Play("LevelManager.TaskDone", "wait 9");
        AssertShown("", "levelComplete");
        Assert.Equal(5, PlayerPrefs.GetInt("Unlocked"));
    }

    [Fact]
    public void TaskDoneInMechanicLevelsUsesThePhaseOfTheLevel()
    {
        // Level 9 is mode 1's phase 2, with one task, so a single TaskDone completes it within
        // four seconds.
        Load("GamePlay", 1, 9);
        Play("LevelManager.TaskDone", "wait 4");
        AssertShown("levelComplete");
    }

    [Fact]
    public void TyreChangeRunsFromThePickZoneToLevelComplete()
    {
        Load("GamePlay", 1, 7);
        var mechanic = Get<MechanicHandler>().transform;
        // Picking at the table puts the mechanic at the pick zone's position, facing 90 degrees,
        // the FaceValue that Scenes.Zone gave each zone.
        PickAtTheTable("wrench");
        Assert.Equal((Find("pickZone").transform.position, 90f), (mechanic.position, mechanic.localEulerAngles.y));
        AssertShown("insideTool0 finalZone joystick", "tableTool0 allToosBtn toolsBtn pickZone");
        Play("MechanicHandler.OnTriggerEnter finalZone");
        AssertShown("finalBtn0", "finalZone joystick");
        Play("MechanicHandler.WrenchAnimationPlay", "wait 5");
        Assert.Contains("sound wrench", Printed);
        AssertShown("finalBtn1", "insideTool0 finalBtn0");
        Play("MechanicHandler.RemoveTyreAnimPlay", "wait 3");
        Assert.True(MechanicHandler.tyreMode);
        AssertShown("insideTyre tyreDropZone joystick", "tyreToRemove finalBtn1");
        Play("MechanicHandler.OnTriggerEnter tyreDropZone", "MechanicHandler.DropTyre", "wait 1");
        AssertShown("tyreDropped tyrePickZone", "insideTyre tyreDropBtn");
        Play("MechanicHandler.OnTriggerEnter tyrePickZone", "MechanicHandler.TyrePickAnimPlay", "wait 1.5");
        AssertShown("insideTyre tyreAdjustZone", "tyreToPick tyrePickBtn");
        Play("MechanicHandler.OnTriggerEnter tyreAdjustZone", "MechanicHandler.TyreAdjustAnimPlay", "wait 1.5");
        AssertShown("tyreToRemove", "insideTyre levelComplete");
        Play("wait 2");
        AssertShown("levelComplete");
        // Finishing level 7 raises Unlocked to 8.
        Assert.Equal(8, PlayerPrefs.GetInt("Unlocked"));
    }

    [Fact]
    public void RepairsRunToLevelCompleteAndEarlierDamageStaysFixed()
    {
        // Each row is a repair level with its tool, tap and wait. damageLeft lists the damage
        // shown at load: both at level 8, only the paint at level 9, and neither at levels 10 and
        // 11.
        foreach (var (level, tool, tap, delay, damageLeft, shownAfter, hiddenAfter) in new[]
        {
            (8, "hammer", "HammerAnimPlay", "wait 6.8", "dentObj damagePaint", "", "dentObj"),
            (9, "spray", "PaintAnimPlay", "wait 4.8", "damagePaint", "sprayCone", "damagePaint"),
            (10, "oil", "OilDropAnim", "wait 6.8", "", "", ""),
            (11, "screw", "LightAnimPlay", "wait 4.8", "", "brakeLight", ""),
        })
        {
            Load("GamePlay", 1, level);
            foreach (var damage in new[] { "dentObj", "damagePaint" })
                Assert.Equal(damageLeft.Contains(damage), Find(damage).activeSelf);
            PickAtTheTable(tool);
            Play("MechanicHandler.OnTriggerEnter finalZone");
            // Level 8 uses insideTool1 and finalBtn2, and each later level moves one higher.
            AssertShown("insideTool" + (level - 7) + " finalBtn" + (level - 6));
            Play("MechanicHandler." + tap, delay);
            // The wait plus the tap's two frames falls just short of the level's completion; 0.2 s
            // more shows levelComplete.
            AssertShown(shownAfter, hiddenAfter + " levelComplete");
            Play("wait 0.2");
            AssertShown("levelComplete");
        }
        Assert.Contains("sound paint", Printed);
        Assert.Contains("sound screw", Printed);
    }

    [Fact]
    public void AnUnmatchedToolSwapsNoToolButReturnsTheJoystick()
    {
        Load("GamePlay", 1, 7);
        // The saw matches no tool: the table tools stay, no inside tool shows, and the joystick
        // and final zone come back while the pick animation flag stays set.
        PickAtTheTable("saw");
        AssertShown("joystick finalZone tableTool0 tableTool4", "insideTool0 insideTool4");
        Assert.True(Find("mechanic").GetComponent<Animator>().GetBool("pick"));
    }

    [Fact]
    public void TheStickMovesAndTurnsTheMechanicOnlyInTyreMode()
    {
        Load("GamePlay", 1, 7);
        var mechanic = Get<MechanicHandler>().transform;
        // Outside tyre mode, the stick moves and turns nothing.
        Play("SimpleJoystick.Drag 1 1", "wait 1");
        Assert.Equal((new Vector3(), 0f), (mechanic.position, mechanic.localEulerAngles.y));
        MechanicHandler.tyreMode = true;
        // Pushed forward for a second, the mechanic walks about one unit along z.
        Play("SimpleJoystick.Drag 0 1", "wait 1");
        Assert.InRange(mechanic.position.z, 0.9f, 1.1f);
        Play("SimpleJoystick.Drag 1 0", "wait 0.84");
        Assert.InRange(mechanic.localEulerAngles.y, 85f, 95f);
        // Facing 90 degrees, forward is world x: the stub's Translate turns (0, 0, d) by the yaw
        // into (d sin 90, 0, d cos 90) = (d, 0, 0).
        Play("SimpleJoystick.Drag 0 1", "wait 1");
        Assert.InRange(mechanic.position.x, 0.9f, 1.2f);
        Assert.True(mechanic.GetComponent<Animator>().GetBool("tyrewalk"));
        // Letting go ends the walk animation within the tap's two frames.
        Play("SimpleJoystick.Drag 0 0");
        Assert.False(mechanic.GetComponent<Animator>().GetBool("tyrewalk"));
    }

    [Fact]
    public void TheTestDriveParksAndShowsTheFinalScreen()
    {
        Load("GamePlay", 2, 0);
        var bus = Get<Parking>();
        // pickZone has a Collider but not the parking tag, so entering it ends nothing.
        Play("Parking.OnTriggerEnter pickZone");
        AssertShown("", "finalScreen");
        Play("Parking.OnTriggerEnter parkingZone");
        AssertShown("finalScreen");
        // Parking freezes the bus's Rigidbody and disables both vehicle components.
        Assert.True(bus.GetComponent<Rigidbody>().isKinematic);
        Assert.False(bus.GetComponent<EVP.VehicleController>().enabled || bus.GetComponent<EVP.VehicleAudio>().enabled);
    }

    [Fact]
    public void LevelCompleteLeadsBackToTheLevelSelectionAtThePlayedLevel()
    {
        Load("GamePlay", 0, 2);
        // Level 2 needs eight seconds once its tasks are done, and "wait 8" plus the taps' frames
        // covers that. BackBtn sets fromGP, so the level selection reopens on mode 0's panel at
        // level 2, with Unlocked now 3 and no lock.
        Play("LevelManager.TaskDone", "LevelManager.TaskDone", "LevelManager.TaskDone", "wait 8", "UiManager.BackBtn");
        AssertShown("modePanel0 nextBtn", "ModeScreen levelLockImg");
        Assert.Equal("level2", Get<LevelSelection>().levelImage.sprite.name);
    }
}
