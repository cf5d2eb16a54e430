// The host's part of the Unity player: builds each scene's objects as its scene file would, loads
// "MainMenu", then runs each typed line as a player's tap: "Class.Method args" calls that method
// on the component of that type in the scene, and "wait N" runs N seconds of frames.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using CnControls;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        Scenes.Register();
        Player.Load("MainMenu");
        // Two frames: the first wakes and starts the menu's scripts, and the second does the same
        // for objects that their Start turned on, so the first typed line meets a started scene.
        Player.Run(2 * Player.frameTime);
        for (string line; (line = Console.ReadLine()) != null;)
        {
            // A bad line prints one error and the loop goes on. Reflection wraps an exception
            // thrown inside the called method in a TargetInvocationException, so the inner message
            // is printed when there is one.
            try { Play(line); }
            catch (Exception e) { Console.WriteLine("error: " + (e.InnerException ?? e).Message); }
        }
    }

    public static void Play(string line)
    {
        // Runs of spaces count as one separator, and a blank line has no words and does nothing.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return;
        if (words[0] == "wait")
        {
            // The invariant culture reads "0.5" the same on every machine. Player.Run steps in
            // 1/32 s frames while the total is under the seconds given, so "wait 0.1" runs four
            // frames and "wait 1" runs 32.
            Player.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
            return;
        }
        // call[0] is the type and call[1] the method; a word with no dot leaves call[1] out of
        // range, which throws.
        var call = words[0].Split('.');
        // Types are matched by simple name in the assembly that holds LevelManager, so no
        // namespace is typed; the first match is used, and no match throws.
        var type = typeof(LevelManager).Assembly.GetTypes().First(t => t.Name == call[0]);
        // FindObjectOfType looks only at objects active in the hierarchy, so a script on an object
        // that is off gives this error.
        var target = UnityEngine.Object.FindObjectOfType(type) ?? throw new InvalidOperationException(call[0] + " is not in this scene");
        // Non-public methods are included so that message methods such as OnTriggerEnter can be
        // called. The method is chosen by name and by a parameter count equal to the words after
        // the first: "MechanicHandler.PickTool wrench" has two words, so it picks a one-parameter
        // PickTool.
        var method = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
            .First(m => m.Name == call[1] && m.GetParameters().Length == words.Length - 1);
        var args = method.GetParameters().Select((p, i) => Argument(p.ParameterType, words[i + 1])).ToArray();
        method.Invoke(target, args);
        // Two frames after each tap let objects it turned on wake and start, and let a scene it
        // asked for load at the end of the first frame and start in the second.
        Player.Run(2 * Player.frameTime);
    }

    /// <summary>
    /// Object arguments are given by name: "OnTriggerEnter pickZone" passes the Collider on the
    /// object named pickZone. The search covers every object, on or off, and the first one with
    /// that name wins. A name that matches none throws, and an object without a Collider gives
    /// null.
    /// </summary>
    static object Argument(Type type, string word)
    {
        if (type == typeof(GameObject) || type == typeof(Collider))
        {
            var named = Player.objects.First(g => g.name == word);
            return type == typeof(GameObject) ? named : named.GetComponent<Collider>();
        }
        // Other parameters come from Convert.ChangeType, so "1" fills a float and "true" a bool;
        // text that does not convert throws.
        return Convert.ChangeType(word, type, CultureInfo.InvariantCulture);
    }
}

/// <summary>The scenes as their scene files would build them.</summary>
public static class Scenes
{
    /// <summary>
    /// The identifier and company name set here are what AGameUtils puts into its store addresses.
    /// </summary>
    public static void Register()
    {
        Application.identifier = "com.example.busgame";
        Application.companyName = "ExampleGames";
        Player.scenes["MainMenu"] = MainMenuScene;
        Player.scenes["LevelSelection"] = LevelSelectionScene;
        Player.scenes["GamePlay"] = GamePlayScene;
    }

    static void MainMenuScene()
    {
        var menu = new GameObject("MainMenu").AddComponent<MainMenu>();
        menu.nonPressControl = Many("control", 3, name => new Sprite { name = name });
        menu.pressedControl = Many("pressedControl", 3, name => new Sprite { name = name });
        menu.Controls = menu.nonPressControl.Select(sprite => Shown(new GameObject(sprite.name).AddComponent<Image>(), sprite)).ToArray();
        // Fill makes each GameObject it creates inactive, so the remove-ads button is turned on
        // here so that it starts shown.
        Fill(menu).removeAdBtn.SetActive(true);
    }

    static void LevelSelectionScene()
    {
        var screen = new GameObject("LevelSelection");
        var levels = screen.AddComponent<LevelSelection>();
        levels.ModeName = new GameObject("ModeName");
        Shown(levels.ModeName.AddComponent<Image>(), new Sprite { name = "modeName" });
        // Seven levels in mode 0 and five in mode 1 make up the twelve level sprites and
        // objectives, numbered 0 to 11 across both modes; mode 2 has one level.
        levels.levelsPerMode = new[] { 7, 5, 1 };
        levels.Objective = Many("Objective of level ", 12, text => text);
        levels.levelsImgs = Many("level", 12, name => new Sprite { name = name });
        levels.modes = Many("mode", 3, name => new Sprite { name = name });
        levels.modeObjs = Many("modePanel", 3, Off);
        levels.modeLocksImg = Many("modeLock", 3, name => new GameObject(name));
        // Of the inactive GameObjects that Fill makes, the mode screen is turned on to start
        // shown.
        Fill(levels).ModeScreen.SetActive(true);
        var reward = screen.AddComponent<RewardVideoLevels>();
        // The reward script shares the level browser's lock image, unlock offer and next button.
        // They are set before Fill, which fills only fields that are still null, so both scripts
        // drive the same three objects.
        reward.lockBtn = levels.levelLockImg;
        reward.playVideo = levels.unlockImg;
        reward.nextBtn = levels.nextBtn;
        Fill(reward);
        new GameObject("RewardedVideoHandler").AddComponent<RewardedVideoHandler>();
    }

    static void GamePlayScene()
    {
        var mechanic = Off("mechanic");
        var garage = Off("garage");
        var bus = Off("testBus");
        var parkingZone = Off("parkingZone");
        // The parking zone gets the "parking" tag and a Collider, so it can be passed by name to
        // Parking.OnTriggerEnter.
        parkingZone.tag = "parking";
        parkingZone.AddComponent<Collider>();
        var drivingPanel = Off("drivingPanel");
        var driving = Many("drivingObject", 3, Off);
        // The third driving object sits under the driving panel, so it is live only while the
        // panel is on.
        driving[2].transform.parent = drivingPanel.transform;

        var levels = Fill(new GameObject("LevelManager").AddComponent<LevelManager>());
        // Mode 0 has seven phases of three tasks each, with the driving objects. Mode 1 has five
        // phases of one task, with the mechanic and garage. Mode 2 has one phase of one task, with
        // the bus and parking zone. All phase objects start off.
        levels.mode = new[] { Mode(0, 7, 3, driving), Mode(1, 5, 1, mechanic, garage), Mode(2, 1, 1, bus, parkingZone) };
        levels.dummyBus.SetActive(true);
        levels.doorAnim.enabled = false;
        Fill(new GameObject("UiManager").AddComponent<UiManager>());
        Fill(new GameObject("SoundManager").AddComponent<SoundManager>());

        bus.AddComponent<Rigidbody>();
        bus.AddComponent<EVP.VehicleController>();
        bus.AddComponent<EVP.VehicleAudio>();
        bus.AddComponent<Parking>();

        mechanic.AddComponent<Animator>();
        mechanic.AddComponent<CapsuleCollider>();
        var handler = mechanic.AddComponent<MechanicHandler>();
        handler.tableTools = Many("tableTool", 5, name => new GameObject(name));
        handler.insideTools = Many("insideTool", 5, Off);
        handler.finalBtns = Many("finalBtn", 6, Off);
        handler.allToosBtn = Off("allToosBtn");
        foreach (var toolBtn in Many("toolBtn", 5, name => new GameObject(name)))
        {
            toolBtn.transform.parent = handler.allToosBtn.transform;
            toolBtn.AddComponent<Button>().interactable = false;
            toolBtn.AddComponent<Animator>().enabled = false;
        }
        handler.joystick = new GameObject("joystick");
        handler.joystick.AddComponent<SimpleJoystick>();
        new GameObject("stickBase").transform.parent = handler.joystick.transform;
        var stick = new GameObject("stick");
        // The RectTransform must be added before the parent is set: AddComponent drops the plain
        // Transform and puts the new one in its place, so a parent set earlier would be lost with
        // it.
        stick.AddComponent<RectTransform>();
        stick.transform.parent = handler.joystick.transform;
        Zone("pickZone", "pick", garage).SetActive(true);
        var finalZone = Zone("finalZone", "final", garage);
        handler.tyreDropPos = Zone("tyreDropZone", "droptyre", garage);
        handler.tyrePickPos = Zone("tyrePickZone", "tyrepick", garage);
        handler.tyreAdjustPos = Zone("tyreAdjustZone", "tyreadjust", garage);
        var next = new GameObject("NextActivate");
        next.transform.parent = garage.transform;
        // ActiveNextObj.Active turns on the final zone.
        next.AddComponent<ActiveNextObj>().nextObj = finalZone;
        Fill(handler);
        // The tyre and damage objects start shown, unlike the other GameObjects that Fill made.
        foreach (var shown in new[] { handler.tyreToRemove, handler.tyreToPick, handler.damagePaint, handler.dentObj })
            shown.SetActive(true);
        handler.busAnim.enabled = handler.bonnetOpen.enabled = false;
    }

    /// <summary>
    /// The index also becomes the ModeType and the stem of the phase names, as in phase1_0 to
    /// phase1_4 for mode 1.
    /// </summary>
    static LevelManager.Modes Mode(int index, int phases, int tasks, params GameObject[] modeObjects) => new LevelManager.Modes
    {
        modeType = (ModeType)index,
        phase = Many("phase" + index + "_", phases, name => new LevelManager.Phases { totalTasks = tasks, phaseObject = Off(name) }),
        modeObjects = modeObjects,
    };

    /// <summary>A trigger zone, off, under the garage, each at a place of its own.</summary>
    static GameObject Zone(string name, string tag, GameObject garage)
    {
        var zone = Off(name);
        zone.tag = tag;
        zone.transform.parent = garage.transform;
        // x is the number of objects made so far, this zone included, so each zone made in turn
        // stands at a larger x than the one before.
        zone.transform.position = new Vector3(Player.objects.Count, 0f, 2f);
        zone.AddComponent<Collider>();
        zone.AddComponent<PlayerLookAt>().FaceValue = 90;
        return zone;
    }

    /// <summary>
    /// Each empty public reference of a script gets a new object named after the field: a
    /// GameObject that starts off, a component on an object of its own, or a clip or sprite.
    /// </summary>
    static T Fill<T>(T script) where T : Component
    {
        // Only public instance fields that are still null are filled, so a field set before the
        // call keeps its value; value-type and string fields are never filled.
        foreach (var field in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance).Where(f => f.GetValue(script) == null))
        {
            if (field.FieldType == typeof(GameObject))
                field.SetValue(script, Off(field.Name));
            else if (field.FieldType.IsSubclassOf(typeof(Component)))
                field.SetValue(script, new GameObject(field.Name).AddComponent(field.FieldType));
            else if (field.FieldType.IsSubclassOf(typeof(UnityEngine.Object)))
            {
                var asset = (UnityEngine.Object)Activator.CreateInstance(field.FieldType);
                asset.name = field.Name;
                field.SetValue(script, asset);
            }
        }
        return script;
    }

    static GameObject Off(string name)
    {
        // Turning the object off prints nothing while a scene is being built, because Player.Print
        // is muted then.
        var obj = new GameObject(name);
        obj.SetActive(false);
        return obj;
    }

    static Image Shown(Image image, Sprite sprite)
    {
        image.sprite = sprite;
        return image;
    }

    /// <summary>
    /// Names are the given name followed by 0 to count - 1: Many("level", 12, ...) makes level0 to
    /// level11.
    /// </summary>
    static T[] Many<T>(string name, int count, Func<string, T> make) => Enumerable.Range(0, count).Select(i => make(name + i)).ToArray();
}
