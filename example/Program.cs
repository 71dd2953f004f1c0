/*
 * Runs the game without a player: it registers the scenes, loads Title, then runs one command per
 * line. Each line is stripped at '#', split on whitespace and dispatched by Run. Commands step
 * simulated frames through Step, which also adds to the frame counter that show prints. press,
 * hold and axis set an input, step, then reset it. Show prints the scene, time, panels, selection,
 * language, input method and audio, then title or survival details, then the top panel's controls
 * and the first recorded error.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Plays the engine's part: starts in the Title scene, then reads commands, one a line, from the
/// file named as the first argument or else from standard input ('#' starts a comment).
/// </summary>
public static class Program
{
    /// <summary>
    /// The name of the last loaded scene; changed only by Load.
    /// </summary>
    static string scene;
    /// <summary>
    /// Frames stepped by Step plus 2 for each click; shown next to Time.time.
    /// </summary>
    static int frame;

    public static int Main(string[] args)
    {
        // Invariant culture makes float.TryParse accept "0.5" and makes printed numbers use a dot,
        // whatever the machine's locale.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // A missing script file ends the run with 1 before any scene is registered.
        if (args.Length > 0 && !File.Exists(args[0]))
        {
            Console.Error.WriteLine("no such file: " + args[0]);
            return 1;
        }

        Scenes.Register();
        Load("Title");

        TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
        string line;
        while ((line = input.ReadLine()) != null)
        {
            int comment = line.IndexOf('#');
            // A null separator splits on any whitespace. "hold Fire 10 # shoot" becomes hold,
            // Fire, 10, and a line holding only a comment gives no words.
            string[] words = (comment >= 0 ? line.Substring(0, comment) : line).Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length > 0)
            {
                Run(words);
            }
        }
        return 0;
    }

    static void Run(string[] w)
    {
        int n;
        float x, y;
        // Each command's first case needs the right count and valid numbers. Otherwise the shared
        // case below prints "bad arguments", so "frames -3" is rejected, not stepped.
        switch (w[0])
        {
            case "scene" when w.Length == 2:
                if (Scenes.Names.Contains(w[1])) Load(w[1]);
                else Console.WriteLine("unknown scene: " + w[1]);
                break;
            case "frames" when w.Length == 2 && int.TryParse(w[1], out n) && n >= 0:
                Step(n);
                break;
            case "press" when w.Length == 2:
                Hold(w[1], 1);
                break;
            case "hold" when w.Length == 3 && int.TryParse(w[2], out n) && n >= 0:
                Hold(w[1], n);
                break;
            case "axis" when w.Length == 4 && float.TryParse(w[2], out x) && int.TryParse(w[3], out n) && n >= 0:
                // The axis keeps its value for n frames and is then reset to 0, so it does not
                // persist between commands.
                if (!Scenes.Axes.Contains(w[1]))
                {
                    Console.WriteLine("unknown axis: " + w[1]);
                    break;
                }
                Host.SetAxis(w[1], x);
                Step(n);
                Host.SetAxis(w[1], 0);
                break;
            case "mouse" when w.Length == 3 && float.TryParse(w[1], out x) && float.TryParse(w[2], out y):
                // Only moves the pointer; no frames pass.
                Host.MousePosition = new Vector3(x, y, 0);
                break;
            case "click" when w.Length == 2:
                Click(w[1]);
                break;
            case "seed" when w.Length == 2 && int.TryParse(w[1], out n):
                // Reseeding makes random choices repeat from this point on.
                UnityEngine.Random.InitState(n);
                break;
            case "show" when w.Length == 1:
                Show();
                break;
            case "scene": case "frames": case "press": case "hold": case "axis": case "mouse": case "click": case "seed": case "show":
                Console.WriteLine("bad arguments: " + string.Join(" ", w));
                break;
            default:
                Console.WriteLine("unknown command: " + w[0]);
                break;
        }
    }

    static void Load(string name)
    {
        scene = name;
        // The scene field is set before the load begins.
        SceneManager.LoadScene(name);
    }

    static void Step(int frames)
    {
        Host.Step(frames);
        frame += frames;
    }

    // A button of the input settings, a mouse button (Mouse0-2) or a key (a KeyCode name), held
    // for some frames and then released.
    static void Hold(string name, int frames)
    {
        // Names are tried in order: an input-settings button, then Mouse0 to Mouse2, then a
        // KeyCode name. "Mouse1" becomes mouse button 1, and press runs this for one frame.
        Action<bool> set = null;
        if (Scenes.Buttons.Contains(name))
        {
            set = held => Host.SetButton(name, held);
        }
        else if (name.Length == 6 && name.StartsWith("Mouse") && name[5] >= '0' && name[5] <= '2')
        {
            set = held => Host.SetMouseButton(name[5] - '0', held);
        }
        else if (char.IsLetter(name[0]) && Enum.TryParse(name, out KeyCode key))
        {
            set = held => Host.SetKey(key, held);
        }

        if (set == null)
        {
            Console.WriteLine("unknown button: " + name);
            return;
        }
        set(true);
        Step(frames);
        set(false);
    }

    // The active UI element of that name, or else the button whose label reads so (the language
    // buttons are all clones of one prefab).
    static void Click(string name)
    {
        // A name lookup is tried first. Only when it finds nothing are the canvas selectables
        // searched for a label with that exact text, and the first match is used.
        GameObject target = GameObject.Find(name);
        GameObject canvas = GameObject.Find("Canvas");
        if (target == null && canvas != null)
        {
            foreach (Selectable s in canvas.GetComponentsInChildren<Selectable>())
            {
                Text label = s.GetComponentInChildren<Text>();
                if (label != null && label.text == name)
                {
                    target = s.gameObject;
                    break;
                }
            }
        }
        // An object found by name but lacking a RectTransform is refused as not a UI element.
        if (target == null || target.GetComponent<RectTransform>() == null)
        {
            Console.WriteLine("no UI element: " + name);
            return;
        }
        Host.Click(target);
        // The click counts as two frames in the frame counter without going through Step.
        frame += 2;
    }

    static void Show()
    {
        Console.WriteLine();
        Print("frame", frame + " (time " + F(Time.time) + " s)");
        Print("scene", scene);
        Print("timeScale", F(Time.timeScale));
        // Panels still listed but destroyed compare equal to null and print as "(destroyed)".
        Print("panels", Manager.UI == null ? "none" : string.Join(", ", Manager.UI.RegisteredActivePanels.Select(p => p != null ? p.name : "(destroyed)")));
        GameObject selected = EventSystem.current != null ? EventSystem.current.currentSelectedGameObject : null;
        Print("selected", selected != null ? selected.name : "none");
        Print("language", Manager.Game != null ? Manager.Game.Language : "none");
        Print("input method", Manager.InputInfo != null ? Manager.InputInfo.CurrentInputMethod.ToString() : "none");
        AudioManager audio = Manager.Audio;
        Print("audio", audio == null ? "none" : "master " + F(audio.MasterVolume) + ", music " + F(audio.MusicVolume) + (audio.MusicOn ? "" : " (muted)")
            + ", sound " + F(audio.SoundVolume) + (audio.SoundOn ? "" : " (muted)"));

        // The prompt, animators, camera and background are read only in the Title scene.
        if (scene == "Title")
        {
            Print("prompt", Scenes.Prompt != null ? "present" : "gone");
            Print("title animator", Scenes.TitleAnimator != null ? Scenes.TitleAnimator.CurrentStateName : "none");
            Print("button group animator", Scenes.ButtonGroupAnimator != null ? Scenes.ButtonGroupAnimator.CurrentStateName : "none");
            Print("camera", Camera.main != null ? V(Camera.main.transform.position) : "none");
            Print("background alpha", Scenes.Traveller != null ? F(Scenes.Traveller.background.color.a) : "none");
        }
        else if (scene == "Survival")
        {
            ShowSurvival();
        }

        // What the top panel shows (the HUD's values are printed above)
        Panel top = Manager.UI != null ? Manager.UI.CurrentPanel : null;
        // The HUD is skipped here because ShowSurvival has already printed its values.
        if (top != null && top != Scenes.Hud)
        {
            foreach (Component c in top.GetComponentsInChildren<Component>())
            {
                // A button's label is named for its button.
                string name = top.name + "/" + (c.name == "Text" ? c.transform.parent.name : c.name);
                // Only enabled texts, sliders, toggles and button hints are printed; other
                // components are passed over.
                if (c is Text text && text.enabled) Print(name, "\"" + text.text + "\"");
                else if (c is Slider slider) Print(name, S(slider) + (slider.IsInteractable() ? "" : " (not interactable)"));
                else if (c is Toggle toggle) Print(name, toggle.isOn ? "on" : "off");
                else if (c is ButtonHint) Print(name, c.GetComponent<Image>().sprite is Sprite sprite ? sprite.name : "none");
            }
        }

        if (Host.Errors.Count > 0)
        {
            // Only the count and the first error are shown.
            Print("errors", Host.Errors.Count + " (first: " + Host.Errors[0].GetType().Name + ": " + Host.Errors[0].Message + ")");
        }
    }

    static void ShowSurvival()
    {
        HUDPanel hud = Scenes.Hud;
        if (hud != null)
        {
            Print("hud health", hud.healthCounter.text);
            Print("hud armour", hud.armorCounter.text);
            Print("hud credits, metal", hud.creditsCounter.text + ", " + hud.metalCounter.text);
            Print("hud wave", hud.survivalWaveTag.text);
            Print("hud totals", "spawners " + hud.totalSpawnersDestroyedCounter.text + ", enemies " + hud.totalEnemiesKilledCounter.text);
            Print("hud cooling tag", hud.coolingTag.gameObject.activeSelf ? "shown" : "hidden");
            Print("hud boss", hud.bossGrouper.activeSelf ? hud.bossNameTag.text : "hidden");
            Print("hud sliders", "health " + S(hud.healthSlider) + ", heat " + S(hud.heatSlider) + ", ammo " + S(hud.ammoSlider));
        }

        Player player = Manager.Game != null ? Manager.Game.Player : null;
        if (player != null)
        {
            PlayerCombat combat = player.Combat;
            Combat.Shot shot = combat.LoadedShot;
            Print("player position", V(player.transform.position));
            Print("player health, armour", F(player.Health) + "/" + player.MaxHealth + ", " + F(player.Armor) + "/" + player.MaxArmor);
            Print("player heat", F(combat.GunHeat) + (combat.GunIsCooling ? " (cooling)" : ""));
            // The shot number is its one-based place in the player's shot list.
            Print("loaded shot", shot == null ? "none" : (combat.shots.IndexOf(shot) + 1) + " " + shot.bulletPrefab.name
                + ", ammo " + (shot.IsInfinite ? "infinite" : shot.Ammo + "/" + shot.maxAmmo));
            Print("credits, metal", player.Credits + ", " + player.Metal);
            List<string> augments = player.Augments.Select(a => a.desiredName + " " + F(a.RemainingSeconds) + " s").ToList();
            Print("augments", augments.Count > 0 ? string.Join(", ", augments) : "none");
        }

        Print("aliens, spawners, power-ups", Alien.NumAliens + ", " + AlienSpawner.NumSpawners + ", " + PowerUp.NumPowerUps);
        Print("wave", Manager.Game != null && Manager.Game.Survival != null ? Manager.Game.Survival.Wave.ToString() : "none");
        Print("boss", BossSpawner.Boss != null ? BossSpawner.Boss.Name : "none");

        // Where each enemy and power-up is, and the screen point that `mouse` takes to aim at it
        Camera camera = Camera.main;
        foreach (GameObject go in GameObject.FindGameObjectsWithTag("Enemy").Concat(GameObject.FindGameObjectsWithTag("PowerUp")))
        {
            Vector3 screen = camera.WorldToScreenPoint(go.transform.position);
            // "(Clone)" is dropped from the name, and the screen point is rounded to whole pixels
            // to paste into a mouse command.
            Print(go.name.Replace("(Clone)", ""), V(go.transform.position) + ", mouse " + screen.x.ToString("0") + " " + screen.y.ToString("0"));
        }
    }

    static void Print(string name, string value) => Console.WriteLine(name + ": " + value);
    /// <summary>
    /// Up to two decimals with no trailing zeros: 2.0 prints "2", 1.5 prints "1.5" and 0.333 prints
    /// "0.33".
    /// </summary>
    static string F(float value) => value.ToString("0.##", CultureInfo.InvariantCulture);
    /// <summary>
    /// Only x and y are printed; z is left out.
    /// </summary>
    static string V(Vector3 v) => "(" + F(v.x) + ", " + F(v.y) + ")";
    /// <summary>
    /// Prints value over maximum, as "0.5/1".
    /// </summary>
    static string S(Slider slider) => F(slider.value) + "/" + F(slider.maxValue);
}
