/*
 * Exercises the first puzzle level end to end: each test loads BUILD_PUZZLE1 and scripts moves,
 * key presses and waits with Game.Play. Game.Field reads private members such as FMOD
 * EventInstance fields, and FMOD and Unity calls appear as text lines in Game.Log. Host.Objects
 * lists the live objects. The helpers at the top turn these into a substring search of the log, an
 * existence check, the active scene name, a clue's volume parameter and the expected audio sample.
 */
using System;
using System.Linq;
using FMOD.Studio;
using FMODUnity;
using TMPro;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class Puzzle1Tests
{
    /// <summary>
    /// Matches a substring of any log line, unlike Assert.Contains on the list, which needs an
    /// equal entry.
    /// </summary>
    static bool Logged(string text) => Game.Log.Any(l => l.Contains(text));

    static bool Exists(string name) => Host.Objects.Any(o => o.name == name);

    static string Scene => SceneManager.GetActiveScene().name;

    /// <summary>
    /// Reads the EventInstance field named after the clue on the Player's Puzzle1Manager, then
    /// returns its parameter "Volume" plus the clue name, e.g. "VolumeClock" for Clock.
    /// </summary>
    static float Volume(string clue)
    {
        Puzzle1Manager manager = Game.Get<Puzzle1Manager>("Player");
        Game.Field<EventInstance>(manager, clue).getParameterByName("Volume" + clue, out float volume);
        return volume;
    }

    // The mixed block is stereo at 48 kHz: sample k is frame k / 2.
    static float Tone(int k) => (float)Math.Sin(2 * Math.PI * 440 * (k / 2) / 48000.0);

    [Fact]
    public void FuseSolvesThePuzzleOnlyWithThePlayerNear()
    {
        Game.Load("BUILD_PUZZLE1");
        // A first Space at the spawn point leaves the Wall standing. Only after D is held for 1.5
        // s does Space clear it, stop the blades (their y angle then holds for a second) and play
        // the fuse cinematic.
        Game.Play("wait 3.2", "press Space", "wait 0.1");
        Assert.True(Exists("Wall"));
        Game.Play("down D", "wait 1.5", "up D");
        Assert.True(Game.Get<Animator>("Muniequito").GetBool("isFalling"));
        Transform blades = Game.Find("Blades").transform;
        Game.Play("press Space", "wait 0.1");
        float y = blades.eulerAngles.y;
        Game.Play("wait 1");
        Assert.Equal(y, blades.eulerAngles.y);
        Assert.False(Exists("AirConditioner"));
        Assert.False(Exists("Wall"));
        Assert.False(Game.Find("Machine").activeSelf);
        Assert.True(Logged("PlayableDirector FuseCinematic: Play"));
        Assert.False(Logged("Exception"));
    }

    [Fact]
    public void WallPushesThePlayerBackWithInputLocked()
    {
        Game.Load("BUILD_PUZZLE1");
        Transform player = Game.Find("Player").transform;
        Image bar = Game.Get<Image>("Bar");
        // Holding W for 1 s plays the wall cinematic with the bar at 0.7 to 0.9. Over the next 2 s
        // the player is pushed exactly 4 back in z (to 3 decimals) and the bar empties. Input
        // stays locked until 0.7 s after that.
        Game.Play("wait 3.2", "down W", "wait 1", "up W");
        Assert.True(Logged("PlayableDirector WallCinematic: Play"));
        Assert.InRange(bar.fillAmount, 0.7f, 0.9f);
        float z = player.position.z;
        Game.Play("wait 2");
        Assert.Equal(z - 4, player.position.z, 3);
        Assert.Equal(0, bar.fillAmount);
        Assert.True(InputManager.isOnCinematic);
        Game.Play("wait 0.7");
        Assert.False(InputManager.isOnCinematic);
    }

    [Fact]
    public void ExitPlaysItsCinematicThenLoadsPuzzle2()
    {
        Game.Load("BUILD_PUZZLE1");
        // Moves are absolute. Space at z = -4 must not start the exit, while at z = 10 it does,
        // and pressing twice must still leave a single stopped handler on the director.
        Game.Play("wait 3.2", "move Player 0 0 10", "wait 0.1");
        Game.Play("move Player 0 0 -4", "wait 0.1", "press Space");
        Assert.False(Logged("ExitCinematic"));
        Game.Play("move Player 0 0 10", "wait 0.1", "press Space", "press Space");
        Assert.True(Logged("PlayableDirector ExitCinematic: Play"));
        PlayableDirector exit = Game.Get<PlayableDirector>("ExitCinematic");
        Assert.Single(Game.Field<Action<PlayableDirector>>(exit, "stopped").GetInvocationList());
        // The scene load must land between 1.9 and 2.1 s after the exit cinematic starts.
        Game.Play("wait 1.9");
        Assert.Equal("BUILD_PUZZLE1", Scene);
        Game.Play("wait 0.2");
        Assert.Equal("BUILD_PUZZLE2", Scene);
        // After the load, every EventManager receiver must target a Unity object that still
        // exists. Unity's bool conversion is false for a destroyed object or null, so a handler
        // whose target died with the old scene fails here.
        var receivers = EventManager._events.Values.SelectMany(e => e.GetInvocationList());
        Assert.All(receivers, r => Assert.True((UnityEngine.Object)r.Target));
        Assert.False(Logged("Exception"));
    }

    [Fact]
    public void EachClueFadesUpInsideItsZoneAndDownOutside()
    {
        Game.Load("BUILD_PUZZLE1");
        string[] clues = { "Clock", "WaterDrops", "Hammer", "Electricity" };
        string[] zones = { "ClockClue", "WaterClue", "HammerClue", "ElectricityClue" };
        int[] x = { -9, -3, 3, 9 };
        // Each pass starts with the previous clue faded to 0. Entering the zone at (x, 0, -8)
        // raises that clue to 0.3–0.5 within 0.2 s and to 1 by 0.6 s. A sum of 1 over all four
        // clues means the other three stay at 0.
        for (int i = 0; i < 4; i++)
        {
            Puzzle1Manager manager = Game.Get<Puzzle1Manager>("Player");
            string loop = Game.Field<EventInstance>(manager, clues[i]).ToString();
            Assert.StartsWith($"event:/{clues[i]} playing", loop);
            string emitter = Game.Get<StudioEventEmitter>(zones[i]).EventInstance.ToString();
            Assert.Equal($"event:/{clues[i]} playing at ({x[i]}.00, 0.00, -8.00)", emitter);
            Game.Play($"move Player {x[i]} 0 -8", "wait 0.2");
            Assert.InRange(Volume(clues[i]), 0.3f, 0.5f);
            Game.Play("wait 0.4");
            Assert.Equal(1, Volume(clues[i]));
            Assert.Equal(1, clues.Sum(Volume));
            Game.Play("move Player 0 0 -4", "wait 0.6");
            Assert.Equal(0, Volume(clues[i]));
        }
    }

    [Fact]
    public void CountdownLoadsLoseScreenAtZero()
    {
        Game.Load("BUILD_PUZZLE1");
        TextMeshProUGUI text = Game.Get<TextMeshProUGUI>("TimerText");
        Assert.Equal("01:59", text.text);
        Game.Play("wait 30");
        Assert.Equal("01:29", text.text);
        // After 30 s and then 89.9 s, the loop steps at most 20 frames of 0.02 s, 0.4 s in all,
        // asserting 00:00 on each. The final assert fails if LoseScreen has not loaded by then.
        Game.Play("wait 89.9");
        // Every frame up to the load, the last one too, shows 00:00.
        for (int frame = 0; frame < 20 && Scene == "BUILD_PUZZLE1"; frame++)
        {
            Assert.Equal("00:00", text.text);
            Game.Play("wait 0.02");
        }
        Assert.Equal("LoseScreen", Scene);
    }

    [Fact]
    public void MuniequitoSqueaksAtItsListeningPointAndFalls()
    {
        Game.Load("BUILD_PUZZLE1");
        // Standing at (5, 0, -4) sets isRotating. The rope squeak is placed at (8, 1.5, 3) and the
        // fall one-shot 1.5 higher, at (8, 3, 3).
        Game.Play("move Player 5 0 -4", "wait 0.1");
        Assert.True(Game.Get<Animator>("Muniequito").GetBool("isRotating"));
        MuniequitoAnimator muniequito = Game.Get<MuniequitoAnimator>("Muniequito");
        string squeak = Game.Field<EventInstance>(muniequito, "RopeSqueak").ToString();
        Assert.Equal("event:/RopeSqueak playing at (8.00, 1.50, 3.00)", squeak);
        Game.Play("call Muniequito PlayFall");
        Assert.Contains("FMOD: PlayOneShot event:/BodyFall at (8.00, 3.00, 3.00)", Game.Log);
    }

    [Fact]
    public void VisualisersFollowTheMixedTone()
    {
        Game.Load("BUILD_PUZZLE1");
        Material material = Game.Get<AudioToShader>("Visualizer").material;
        LineRenderer line = Game.Get<LineRenderer>("Oscilloscope");
        // The line is local to the Oscilloscope and starts at its target, the Oscilloscope itself.
        Transform scope = line.transform;
        Game.Play("wait 0.02");
        Assert.Equal(scope.position, scope.TransformPoint(line.GetPosition(0)));
        for (int round = 0; round < 2; round++)
        {
            // Each round must begin silent, with all shader data and line heights at 0, which also
            // checks that "mix 0" cleared the first round.
            Assert.All(material.GetFloatArray("_AudioData"), v => Assert.Equal(0, v));
            Assert.All(Enumerable.Range(0, 50), i => Assert.Equal(0, line.GetPosition(i).y));
            Game.Play("mix 440", "wait 0.1");
            float[] data = material.GetFloatArray("_AudioData");
            for (int i = 0; i < 128; i++)
            {
                // Shader value i samples the mixed block at k = (int)(i / 127 * 1024). For
                // example, i = 127 gives k = 1024, which is frame 512 after Tone halves it.
                Assert.Equal(Tone((int)(i / 127f * 1024)), data[i], 4);
            }
            for (int i = 0; i < 50; i++)
            {
                float t = i / 49f;
                // The falloff is 1 at t = 0.5 and reaches 0 at t = 0.25 and t = 0.75, where |t *
                // 10 - 5| is 2.5. Only the middle half of the line moves, with the tone scaled by
                // 5.
                float falloff = Mathf.Clamp01(1 - Math.Abs(t * 10 - 5) / 2.5f);
                Assert.Equal(Tone((int)(t * 1024)) * 5 * falloff, line.GetPosition(i).y, 3);
            }
            Game.Play("mix 0", "wait 0.1");
        }
    }

    [Fact]
    public void GearBladesAndRollKeepTurning()
    {
        Game.Load("BUILD_PUZZLE1");
        // The countdown would end the level at two minutes.
        Game.Find("Timer").SetActive(false);
        Transform gear = Game.Find("Gear").transform;
        string sound = "FMOD: PlayOneShot event:/SmallGear at (-4.00, 2.00, 10.00)";
        Game.Play("wait 4");
        // After a 4 s lead-in, each 5 s window logs two SmallGear one-shots and leaves the gear at
        // burst * 60 degrees. DeltaAngle absorbs the wrap, so burst 7 expects 420, which equals
        // 60.
        for (int burst = 1; burst <= 60; burst++)
        {
            Game.Log.Clear();
            Game.Play("wait 5");
            Assert.Equal(2, Game.Count(sound));
            Assert.Equal(0, Mathf.DeltaAngle(burst * 60, gear.eulerAngles.y), 2);
        }

        Transform blades = Game.Find("Blades").transform;
        float y = blades.eulerAngles.y;
        Game.Play("wait 0.1");
        Assert.NotEqual(y, blades.eulerAngles.y);

        RotatingRoll roll = Game.Get<RotatingRoll>("Roll");
        Assert.Equal(150, roll._rotationSpeed);
        // StopRotatingSmoothly lowers the speed from 150 step by step, strictly between 1 and 149
        // after 0.2 s. Within 5 s more, the roll's z angle stops changing.
        Game.Play("call Roll StopRotatingSmoothly", "wait 0.2");
        Assert.InRange(roll._rotationSpeed, 1, 149);
        Game.Play("wait 5");
        float z = roll.transform.eulerAngles.z;
        Game.Play("wait 1");
        Assert.Equal(z, roll.transform.eulerAngles.z, 3);

        Game.Play("call MiniGear PlayRotatingSound");
        Assert.Contains("FMOD: PlayOneShot event:/SmallGear at (-3.00, 2.00, 10.00)", Game.Log);
    }
}
