using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// One class, run in turn: the stand-in's state is static.
public class GameTests
{
    static GameObject Player => GameObject.Find("Player");
    static Vector3 Position(string name) => GameObject.Find(name).transform.position;
    static string Label(string name) => GameObject.Find(name)?.GetComponent<Text>().text;

    static void Load(string scene)
    {
        Engine.Layout = Program.Layout;
        Engine.Quit = false;
        Engine.Load(scene);
        Engine.Frame(0.1f);
    }

    // The same input, a line as the example reads it, for each frame.
    static void Frames(int count, string input = "", float deltaTime = 0.1f)
    {
        for (int i = 0; i < count; i++) {
            // Input is set again on each frame because Frame clears held keys and axes at its end.
            Program.Apply(input);
            Engine.Frame(deltaTime);
        }
    }

    [Fact]
    public void MenuClickLoadsTheSceneAfterTheFrame()
    {
        Load("menu");
        GameObject.Find("Menu").SendMessage("click", "Map_Hosp1");
        // The click only queues the scene, which loads at the end of the next frame.
        Frames(1);
        Assert.Equal("Map_Hosp1", Engine.Scene);
    }

    [Fact]
    public void MenuQuitAndEscapeQuit()
    {
        Load("menu");
        GameObject.Find("Menu").SendMessage("quit", null);
        Assert.True(Engine.Quit);
        Load("Map_Hosp1");
        Frames(1, "Escape");
        Assert.True(Engine.Quit);
    }

    [Fact]
    public void GameOverClickLoadsTheMenu()
    {
        Load("gameover");
        GameObject.Find("GameOver").SendMessage("click", "menu");
        Frames(1);
        Assert.Equal("menu", Engine.Scene);
    }

    [Fact]
    public void MenuMusicPlays()
    {
        Load("menu");
        Assert.True(GameObject.Find("Music").GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void CursorShowsOnScreensAndHidesInTheGame()
    {
        Cursor.visible = false;
        Load("menu");
        Assert.True(Cursor.visible);
        Load("Map_Hosp1");
        Assert.False(Cursor.visible);
        Load("gameover");
        Assert.True(Cursor.visible);
    }

    [Fact]
    public void CursorSpriteFollowsTheMouse()
    {
        Load("menu");
        Input.mousePosition = new Vector3(800, 600, 3);
        Frames(1);
        // Orthographic size 5 over 600 pixels makes one pixel 1/60 unit. The top-right corner
        // (800, 600) is (400, 300) pixels from the centre, which maps to (6.67, 5).
        Assert.Equal(6.67, Position("Cursor").x, 2);
        Assert.Equal(5, Position("Cursor").y, 2);
        Assert.Equal(0, Position("Cursor").z);
    }

    [Fact]
    public void HouseMusicPlaysAndThirtyTicksEndTheGame()
    {
        Load("house");
        Assert.True(GameObject.Find("Music").GetComponent<AudioSource>().isPlaying);
        // Thirty frames of 1.1 seconds still leave the house, and one more frame loads gameover.
        Frames(30, deltaTime: 1.1f);
        Assert.Equal("house", Engine.Scene);
        Frames(1);
        Assert.Equal("gameover", Engine.Scene);
    }

    [Fact]
    public void MouseTurnsAndPitchStopsAtSixty()
    {
        Load("Map_Hosp1");
        Frames(1, "Mouse X=6");
        Assert.Equal(90, Player.transform.localEulerAngles.y, 3);
        Frames(1, "Mouse Y=10");
        // Mouse Y=10 pitches past the limit and stops at -60. Then -20 swings the pitch through to
        // the other limit, 60.
        Assert.Equal(-60, Player.transform.localEulerAngles.x);
        Frames(1, "Mouse Y=-20");
        Assert.Equal(60, Player.transform.localEulerAngles.x);
    }

    [Fact]
    public void WalkingFollowsTheFacingAndJumpingLands()
    {
        Load("Map_Hosp1");
        Frames(1, "Mouse X=6,Vertical=1");
        Assert.Equal(0.6, Position("Player").x, 3);
        Frames(1, "Jump");
        Assert.True(Position("Player").y > 0);
        Frames(10);
        Assert.Equal(0, Position("Player").y);
        Frames(1, "Mouse Y=10,Vertical=1");
        Assert.Equal(0, Position("Player").y);
    }

    [Fact]
    public void MentalHealthDrainsAndRestartsTheLevelAtZero()
    {
        Load("Map_Hosp1");
        Frames(10);
        Assert.Equal("Mental Health: 78 / 100", Label("Health"));
        var player = Player;
        Frames(38, deltaTime: 1.5f);
        Assert.Same(player, Player);
        Frames(1, deltaTime: 1.5f);
        // A restart rebuilds the scene, so Player is then a new object.
        Assert.NotSame(player, Player);
    }

    [Fact]
    public void MemoryIsCountedHiddenAndHeals()
    {
        Load("Map_Hosp1");
        // Facing +x puts the memory 3 ahead, so E collects it.
        Frames(1, "Mouse X=6,E");
        Assert.Equal("Memories found: 1", Label("Memories"));
        Assert.Null(GameObject.Find("Memory"));
        Frames(9);
        Assert.Equal("Mental Health: 98 / 100", Label("Health"));
    }

    [Fact]
    public void KeyIsTakenAndHidden()
    {
        Load("Map_Hosp1");
        Frames(1, "E");
        Assert.True(Player.GetComponent<PlayerController>().hasKey);
        Assert.Null(GameObject.Find("Key"));
    }

    [Fact]
    public void PillsLoadTheHouseOnlyWithinFiveUnits()
    {
        Load("Map_Hosp1");
        // The first E takes the key straight ahead. The second does nothing, with the pills 8
        // away. Six steps of 0.6 bring the player to z = 3.6, 4.4 from the pills, where E works.
        Frames(1, "E");
        Frames(1);
        Frames(1, "E");
        Assert.Equal("Map_Hosp1", Engine.Scene);
        Frames(6, "Vertical=1");
        Frames(1, "E");
        Assert.Equal("house", Engine.Scene);
    }

    [Fact]
    public void BoxIsCarriedFromOnePressToTheNext()
    {
        Load("Map_Hosp1");
        Frames(1, "Mouse X=12");
        Frames(2, "E");
        Frames(2, "Vertical=1");
        // Facing -z, the first E picks the box up. Two steps to z = -1.2 carry it to -5.2, still 4
        // ahead. Turning to +x swings it to x = 4, and after the next E drops it, a further turn
        // leaves it there.
        Assert.Equal(-5.2, Position("Box").z, 3);
        Frames(1, "Mouse X=-6");
        Assert.Equal(4, Position("Box").x, 3);
        Frames(1, "E");
        Frames(1, "Mouse X=6");
        Assert.Equal(4, Position("Box").x, 3);
    }

    [Fact]
    public void DoorsNeedTheKeyWhereTheySaySo()
    {
        void WalkToTheDoor()
        {
            // Facing -x, four steps reach x = -2.4, where the unit boxes of the player and of the
            // door at -3 overlap and the trigger fires.
            Frames(1, "Mouse X=-6");
            Frames(4, "Vertical=1");
        }
        Load("Map_Hosp1");
        WalkToTheDoor();
        Assert.Equal("You need a key to open the door.", Label("Prompt"));
        Frames(1, "E");
        Frames(1);
        // Without the key, E leaves the player in place. Three more steps to -4.2 leave the
        // trigger, after which the Prompt object is no longer found as active.
        Assert.Equal(-2.4, Position("Player").x, 3);
        Frames(3, "Vertical=1");
        Assert.Null(GameObject.Find("Prompt"));

        foreach (var scene in new[] { "Map_Hosp1", "house" }) {
            Load(scene);
            // In the hospital, E on the first frame takes the key ahead; the house door needs no
            // key.
            Frames(1, scene == "house" ? "" : "E");
            WalkToTheDoor();
            Assert.Equal("Press E to open the door.", Label("Prompt"));
            Frames(1, "E");
            Frames(1);
            Assert.Equal(-20, Position("Player").x);
        }
    }

    [Fact]
    public void DebugRayIsDrawnAlongTheFacing()
    {
        var (stdout, output) = (Console.Out, new StringWriter());
        Console.SetOut(output);
        Load("Map_Hosp1");
        Frames(1, "Mouse X=6");
        Console.SetOut(stdout);
        // Facing +x, the ray starts at the player and runs 10 units along x.
        Assert.Contains("DrawRay (0.00, 0.00, 0.00) (10.00, 0.00, 0.00) RGBA(1, 1, 0, 1)", output.ToString());
    }
}
