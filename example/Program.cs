// The host: lays out the scenes and plays frames from standard input.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        // Load calls Layout at once and again on every scene change, so the hook must be set
        // before the first scene is built.
        Engine.Layout = Layout;
        Engine.Load("menu");
        string line;
        // Each input line is one frame of 0.1 seconds, numbered from 1. The loop stops when input
        // runs out or when anything sets Engine.Quit, which is checked before the next line is
        // read.
        for (int frame = 1; !Engine.Quit && (line = Console.ReadLine()) != null; frame++) {
            Apply(line);
            Engine.Frame(0.1f);
            Console.WriteLine(Report(frame));
        }
    }

    // Sets the input of the next frame from one line.
    public static void Apply(string line)
    {
        // Items are comma-separated and trimmed. "mouse=400;300" sets the mouse, "Vertical=1" sets
        // an axis, "Menu.click(Map_Hosp1)" sends a message, and a bare name such as "E" counts as
        // held. The mouse test comes first because that item also contains '='.
        foreach (var item in line.Split(',', StringSplitOptions.TrimEntries)) {
            var parts = item.Split('=', ';');
            if (item.StartsWith("mouse=")) {
                Input.mousePosition = new Vector3(Number(parts[1]), Number(parts[2]), 0);
            } else if (item.Contains('=')) {
                Input.axes[parts[0]] = Number(parts[1]);
            } else if (item.Contains('(')) {
                // For "Menu.quit()" the split gives Menu, quit and an empty third part, which is
                // sent as null. A name with no active object is skipped.
                parts = item.Split('.', '(', ')');
                GameObject.Find(parts[0])?.SendMessage(parts[1], parts[2] == "" ? null : parts[2]);
            } else {
                Input.held.Add(item);
            }
        }
    }

    /// <summary>
    /// Invariant culture, so "0.5" parses the same under any system locale.
    /// </summary>
    static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

    static string Report(int frame)
    {
        string line = $"{frame} {Engine.Scene}";
        var player = GameObject.Find("Player");
        if (player != null) {
            // A player built by Player always carries a PlayerController. The box part prints
            // empty where no active Box exists, as in the house.
            line += $" player {player.transform.position} {player.transform.localEulerAngles} hasKey {player.GetComponent<PlayerController>().hasKey} box {GameObject.Find("Box")?.transform.position}";
        }
        // Only texts on active objects are listed, so a prompt whose object is hidden drops out of
        // the report.
        var texts = Engine.All<Text>().Where(t => t.gameObject.activeSelf).Select(t => $" \"{t.text}\"");
        return line + string.Concat(texts) + $" cursor {Cursor.visible} music {Engine.All<AudioSource>().Any(a => a.isPlaying)}";
    }

    /// <summary>
    /// Every object stands on the ground plane y = 0, at the given x and z.
    /// </summary>
    static GameObject Make(string name, float x = 0, float z = 0, string tag = "Untagged")
    {
        var o = new GameObject(name) { tag = tag };
        o.transform.position = new Vector3(x, 0, z);
        return o;
    }

    static void Player(bool hospital)
    {
        // Tagged MainCamera so that Camera.main finds the camera added to the player.
        var player = Make("Player", tag: "MainCamera");
        player.AddComponent<CharacterController>();
        player.AddComponent<AudioSource>();
        var controller = player.AddComponent<PlayerController>();
        controller.Camera = player.AddComponent<Camera>();
        if (hospital) { controller.mentalHealthText = Make("Health").AddComponent<Text>(); }
        controller.memoriesText = Make("Memories").AddComponent<Text>();
        var interaction = player.AddComponent<PlayerInteraction>();
        interaction.cube = Make("Prompt");
        interaction.T = interaction.cube.AddComponent<Text>();
        player.AddComponent<CameraRayTracing>();
        player.AddComponent<HospitalPickup>();
        Make("GroundCheck").transform.SetParent(player.transform);
        // The door trigger at x = -3 sends the player to DoorTarget at x = -20. Only the hospital
        // door needs the key.
        var door = Make("Door", -3);
        door.AddComponent<Collider>().isTrigger = true;
        var manager = door.AddComponent<DoorManager>();
        manager.needKey = hospital;
        manager.position = Make("DoorTarget", -20).transform;
    }

    public static void Layout(string scene)
    {
        // Both screens share a plain camera, the mouse-visibility behaviour and a cursor sprite.
        if (scene == "menu" || scene == "gameover") {
            Make("Camera", tag: "MainCamera").AddComponent<Camera>();
            Make("Mouse").AddComponent<MouseVisible>();
            Make("Cursor").AddComponent<SpriteRenderer>().gameObject.AddComponent<CursorController>();
        }
        if (scene == "menu") {
            Make("Menu").AddComponent<MainMenuEvents>();
            Make("Music").AddComponent<AudioSource>().gameObject.AddComponent<MusicPlay>();
        } else if (scene == "gameover") {
            Make("GameOver").AddComponent<GameOverEvents>();
        } else if (scene == "house") {
            Player(false);
            Make("Music").AddComponent<AudioSource>().gameObject.AddComponent<HospitalMusic>();
        } else if (scene == "Map_Hosp1") {
            Player(true);
            // The player starts at the origin facing +z. The key is 3 ahead, the memory 3 to the
            // side at +x, the box 3 behind and the pills 8 ahead.
            foreach (var (name, x, z, tag) in new[] { ("Key", 0, 3, "Key"), ("Memory", 3, 0, "Collectable"), ("Box", 0, -3, "Movable"), ("Pills", 0, 8, "Pills") }) {
                Make(name, x, z, tag).AddComponent<Collider>();
            }
        } else {
            // When the scene is loaded from a pending change, the report of that frame is still
            // printed, and then Main's loop stops.
            Console.WriteLine($"Unknown scene: {scene}");
            Engine.Quit = true;
        }
    }
}
