/*
 * Drives the Bedroom scene through Game.Play command strings and checks the results: positions,
 * active flags, texts, component values and log lines. The commands hold, release or press keys,
 * wait for a number of seconds, move objects or call methods. xUnit builds a new instance for each
 * test, so the constructor gives every test a fresh Load. That Load releases all keys, clears
 * registered events, starts with input locked for the cinematic and empties the log. Many tests
 * begin with "wait 3" because keys do nothing while the intro plays, as the first and the
 * cinematic tests show.
 */
using System.Linq;
using Cinemachine;
using FMOD.Studio;
using TMPro;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class BedroomTests
{
    public BedroomTests()
    {
        Game.Load("Bedroom");
    }

    /// <summary>
    /// Game.Find takes the first object with that name and throws when there is none, so a missing
    /// object fails the test here.
    /// </summary>
    static Vector3 At(string name) => Game.Find(name).transform.position;

    static bool Active(string name) => Game.Find(name).activeSelf;

    static string Text(string name) => Game.Get<TMP_Text>(name).text;

    static void Near(Vector3 want, Vector3 got)
    {
        // Positions count as equal within 0.01 units of straight-line distance, which absorbs
        // float error from frame-by-frame movement.
        Assert.True(Vector3.Distance(want, got) < 0.01f, $"want {want}, got {got}");
    }

    static Vector3 Flat(string camera)
    {
        Vector3 forward = Game.Find(camera).transform.forward;
        // Dropping the vertical part and renormalizing gives a unit step on the floor, so 5 × Flat
        // is five units of ground distance however far the camera tilts.
        return Vector3.ProjectOnPlane(forward, Vector3.up).normalized;
    }

    [Fact]
    public void WalkGoesAlongTheLiveCameraAtMoveSpeed()
    {
        // W during the intro and while paused leaves the player where it was.
        Vector3 start = At("Player");
        Game.Play("down W", "wait 1", "up W", "wait 2", "press Escape", "down W", "wait 1", "up W");
        Near(start, At("Player"));
        // After Escape unpauses, 1 s of W moves the player 5 units along CamWall's flattened view,
        // so the walk speed is 5 units per second; the 0.1 s wait lets the release register before
        // isWalking is read.
        Game.Play("press Escape", "down W", "wait 1", "up W", "wait 0.1");
        Near(start + Flat("CamWall") * 5, At("Player"));
        Assert.Contains("Animator Player: SetBool isWalking True", Game.Log);
        Assert.False(Game.Get<Animator>("Player").GetBool("isWalking"));
    }

    [Fact]
    public void WalkKeepsTheOldCameraAxesUntilInputStops()
    {
        // Walking back into the camera zone makes CamNoWall live.
        Game.Play("wait 3", "move Player 0 0 -5", "down S", "wait 0.6");
        var brain = Game.Get<CinemachineBrain>("Main Camera");
        Assert.Equal("CamNoWall", brain.ActiveVirtualCamera.name);
        // From z −5 to −8 in 0.6 s is 3 units at 5 units per second, straight along −z, though
        // CamNoWall is already live.
        Near(new Vector3(0, 0, -8), At("Player"));
        Game.Play("up S", "wait 0.1", "down S", "wait 0.2", "up S");
        // Once S is released and pressed again, the 0.2 s step of 1 unit follows CamNoWall's axes
        // instead.
        Near(new Vector3(0, 0, -8) - Flat("CamNoWall"), At("Player"));
    }

    [Fact]
    public void ToyCarTurnsThenDrivesAlongItsFacingSlowerBackwards()
    {
        Game.Play("down D", "wait 0.6", "up D");
        // Holding D for 0.6 s leaves the car facing world +z.
        Near(Vector3.forward, Game.Find("ToyCar").transform.forward);
        Game.Play("down W", "wait 1", "up W");
        Near(new Vector3(-8, 0, -5), At("ToyCar"));
        Game.Play("down S", "wait 1", "up S");
        // Reversing for 1 s moves it 1.5 units back along −z, so the reverse speed is 1.5 units
        // per second.
        Near(new Vector3(-8, 0, -6.5f), At("ToyCar"));
    }

    [Fact]
    public void BallFollowsWhileHeldThenFallsWhereDropped()
    {
        Game.Play("wait 3", "down A", "wait 0.3", "up A", "press Space", "wait 0.1");
        Assert.True(Game.Get<Animator>("Player").GetBool("isHolding"));
        Game.Play("down W", "wait 1", "up W");
        // After a full second of walking the held ball keeps the same offset from the player, so
        // it moves with it.
        Near(At("Player") + new Vector3(0, 1.5f, 0.9f), At("Ball"));
        Game.Play("press Space", "wait 1");
        Assert.False(Game.Get<PickUp>("Player").isHoldingObject);
        Assert.Null(Game.Find("Ball").transform.parent);
        // Released 1.5 above the player's pivot, it comes to rest at 0.25. Under 9.81 gravity a
        // 1.25 drop takes about 0.5 s, so the 1 s wait covers it.
        Near(At("Player") + new Vector3(0, 0.25f, 0.9f), At("Ball"));
    }

    [Fact]
    public void TutorialPromptsFadeOneAfterAnother()
    {
        Game.Play("wait 3", "down Tab", "wait 1.5");
        // Halfway through the hold the prompt is partly faded, neither fully shown nor gone.
        Assert.InRange(Game.Get<CanvasGroup>("TABPrompt").alpha, 0.3f, 0.7f);
        Game.Play("up Tab", "wait 0.6");
        Assert.False(Active("TABPrompt"));
        Assert.True(Active("WASDPrompt"));
        // Each step waits 1.1 s, so a prompt still active after such a wait means the input did
        // not count.
        Game.Play("press W", "wait 1.1");
        Assert.False(Active("WASDPrompt"));
        Assert.True(Active("SPACEPrompt"));
        // Space counts in any frame while a pickable is inside the player, and not before.
        Game.Play("move Ball 0 0 3", "wait 0.1", "press Space", "wait 1.1");
        Assert.True(Active("SPACEPrompt"));
        Game.Play("move Ball 0 0 0.3", "wait 0.1", "press Space", "wait 1.1");
        Assert.False(Active("SPACEPrompt"));
    }

    [Fact]
    public void DoorOpensOnlyAfterTheBoxThenLoadsTheNextLevel()
    {
        // At the door before the box is used, a click only shows the locked text.
        Game.Play("wait 3", "move Player 6 0 6", "wait 0.1", "press Mouse0");
        Assert.Equal("Está cerrada.", Text("DoorMessage"));
        Game.Play("move Player 6 0 0", "wait 0.1");
        Assert.True(Active("BoxSlider"));
        Assert.Equal("Click Izquierdo", Text("BoxMessage"));
        // Holding the left button for 1.1 s at the box completes its slider, and the particles
        // spawn exactly at the box's position.
        Game.Play("down Mouse0", "wait 1.1", "up Mouse0");
        Assert.False(Active("BoxSlider"));
        Assert.Equal(At("Box"), At("Particles(Clone)"));
        Assert.Equal("Se abrió la puerta!", Text("DoorMessage"));
        Game.Play("move Player 6 0 6", "wait 0.1");
        Assert.Equal("Ahora sí, está abierta :D", Text("DoorMessage"));
        // Walking back to the door only changes the text; the scene changes on the next click.
        Assert.Equal("Bedroom", SceneManager.GetActiveScene().name);
        Game.Play("press Mouse0");
        Assert.Equal("BUILD_PUZZLE1", SceneManager.GetActiveScene().name);
        Game.Play("press Escape");
        Assert.True(Active("VolumeMenu"));
    }

    [Fact]
    public void FillBarFillsWhileEIsHeldAtTheDoorAndEmpties()
    {
        Image bar = Game.Get<Image>("ProgressBar");
        Game.Play("move Player 6 0 6", "wait 0.1", "down E", "wait 1", "up E");
        // One second of E fills half the bar, so a full fill takes 2 s.
        Assert.Equal(0.5f, bar.fillAmount, 2);
        Game.Play("wait 0.9");
        Assert.Equal(0.5f, bar.fillAmount, 2);
        Game.Play("wait 0.2");
        // After release the bar keeps its amount for at least 0.9 s and is empty by 1.1 s.
        Assert.Equal(0, bar.fillAmount);
        Game.Play("down E", "wait 2.1");
        // A full 2 s hold, with 0.1 s of margin, fills the bar and logs DONE.
        Assert.Equal(1, bar.fillAmount);
        Assert.Contains("DONE", Game.Log);
        Game.Play("move Player 0 0 0", "wait 0.1");
        // Leaving the door zone resets the bar.
        Assert.Equal(0, bar.fillAmount);
    }

    [Fact]
    public void CinematicZonesPlayOnceAndLockInputWhilePlaying()
    {
        FeedbackManager feedback = Game.Get<FeedbackManager>("Player");
        // The intro is already playing when the test starts.
        Assert.True(Game.Get<PlayableDirector>("IntroCinematic").isPlaying);
        Game.Play("down Tab", "wait 0.1");
        Assert.False(feedback.isHearing);
        Game.Play("up Tab", "wait 3", "down Tab", "wait 0.1");
        Assert.True(feedback.isHearing);
        Game.Play("up Tab");
        Game.Play("move Player 3 0 -5", "wait 0.1", "move Player 0 0 5");
        Game.Play("wait 0.1", "move Player 0 0 0", "wait 0.1");
        Game.Play("move Player 3 0 -5", "wait 0.1");
        // Game.Load empties the log after loading, so the intro's own start is not counted. The
        // player enters the creepy zone twice, with other spots between, yet it plays only once.
        Assert.Equal(0, Game.Count("PlayableDirector IntroCinematic: Play"));
        Assert.Equal(1, Game.Count("PlayableDirector CreepyCinematic: Play"));
        // SetOnCinematic and SetOffCinematic, called directly, lock and unlock hearing with Tab
        // the same way.
        Game.Play("call Player SetOnCinematic", "down Tab", "wait 0.1");
        Assert.False(feedback.isHearing);
        Game.Play("up Tab", "wait 0.1", "call Player SetOffCinematic");
        Game.Play("down Tab", "wait 0.1");
        Assert.True(feedback.isHearing);
    }

    [Fact]
    public void CabinetTriesToOpenOnlyEmptyHandedWithNothingInRange()
    {
        const string tryOpen = "Animator Cabinet: SetTrigger TryOpen";
        Game.Play("wait 3", "move Player -6 0 4", "wait 0.1", "press Space");
        // Empty-handed at the cabinet, Space triggers TryOpen once.
        Assert.Equal(1, Game.Count(tryOpen));
        Game.Play("move Ball -6 0 3.5", "wait 0.5", "press Space");
        // With the ball in reach, Space picks it up and the next press drops it, and neither
        // counts as a try.
        Assert.True(Game.Get<PickUp>("Player").isHoldingObject);
        Game.Play("press Space");
        Assert.False(Game.Get<PickUp>("Player").isHoldingObject);
        Assert.Equal(1, Game.Count(tryOpen));
        Game.Play("call Cabinet PlaySmallCabinetSound", "call Cabinet PlayTryOpenDoor");
        string at = " at (-6.00, 0.00, 6.00)";
        // The sounds play at the cabinet's position, two units along z past where the player
        // stands.
        Assert.Contains("FMOD: PlayOneShot event:/OpenSmallCabinet" + at, Game.Log);
        Assert.Contains("FMOD: PlayOneShot event:/ForcingSmallCabinet" + at, Game.Log);
    }

    [Fact]
    public void CameraZoneRaisesCamNoWallAndRefocuses()
    {
        var noWall = Game.Get<CinemachineVirtualCamera>("CamNoWall");
        Camera main = Game.Get<Camera>("Main Camera");
        Game.Get<Volume>("PostProcess").profile.TryGet(out DepthOfField dof);
        Game.Play("move Player 0 0 -8", "wait 0.1");
        // At z −8 CamNoWall's priority is 20, above the 0 it goes back to on leaving.
        Assert.Equal(20, noWall.Priority);
        var hit = Game.Field<Vector3>(Game.Get<CamSwitcher>("CamZone"), "centerOfScene");
        // The private centerOfScene field is read by name; its z of −10.1 lies beyond the player
        // at −8.
        Assert.Equal(-10.1f, hit.z, 3);
        float distance = Vector3.Distance(At("CamNoWall"), At("Player"));
        // Depth of field focuses at exactly the CamNoWall-to-player distance.
        Assert.Equal(distance, dof.focusDistance.value, 3);
        Assert.Equal(2, dof.aperture.value);
        Assert.Equal(120, dof.focalLength.value);
        // ~(1 << WallLayer) sets every bit except the wall layer's, so walls are culled. The −1 on
        // leaving has all bits set, which shows every layer.
        Assert.Equal(~(1 << Scenes.WallLayer), main.cullingMask);
        Game.Play("move Player 0 0 0", "wait 0.1");
        Assert.Equal(0, noWall.Priority);
        Assert.Equal(5, dof.aperture.value);
        Assert.Equal(300, dof.focalLength.value);
        Assert.Equal(-1, main.cullingMask);
    }

    [Fact]
    public void FootstepsTakeTheFloorAndGaitAndTheBookshelfPlaysAtItself()
    {
        PlayerSounds sounds = Game.Get<PlayerSounds>("Player");
        // Reads the private event instance anew on each call. Its text ends with the surface and
        // gait parameter values after their ids, which are taken as they stand.
        string Steps() => Game.Field<EventInstance>(sounds, "PlayerFootsteps").ToString();
        string surface = " 625043280:177166557=";
        string gait = " 3659547897:119877790=";
        Game.Play("call Player PlayWalkEvent");
        // At the origin the surface value is 0; at x 15 it is 3, and the event plays at the
        // player's position.
        Assert.EndsWith(surface + 0 + gait + 0, Steps());
        Game.Play("move Player 15 0 0", "wait 0.1", "call Player PlayWalkEvent");
        Assert.EndsWith(surface + 3 + gait + 0, Steps());
        Assert.Contains("playing at (15.00, 0.00, 0.00)", Steps());
        Game.Play("call Player PlayRunEvent");
        // Running sets gait to 1, and each of the three calls starts the event once.
        Assert.EndsWith(surface + 3 + gait + 1, Steps());
        Assert.Equal(3, Game.Count("FMOD: start event:/PlayerFootsteps"));
        Game.Play("call Bookshelf PlayBookshelfSound");
        string line = "FMOD: PlayOneShot event:/MovingFurniture at (-8.00, 0.00, 8.00)";
        // The bookshelf sound plays at the bookshelf, not at the player.
        Assert.Contains(line, Game.Log);
    }

    [Fact]
    public void LightsDimCameraShakesAndPlushBreathesForAWhile()
    {
        Light light = Game.Get<Light>("Light1");
        Game.Play("call Lamps StartChangeLights", "wait 1.4");
        // At 1.4 s both lights are dimmed and the eyes show; 0.2 s later Light1 is back at 2.
        Assert.Equal(0.1f, light.intensity, 4);
        Assert.Equal(0.05f, Game.Get<Light>("Light2").intensity, 4);
        Assert.True(Active("Eyes"));
        Game.Play("wait 0.2");
        Assert.Equal(2, light.intensity);
        Vector3 home = At("Main Camera");
        Game.Play("call \"Main Camera\" StartShake", "wait 2.9");
        // At 2.9 s into the shake the camera is off its start by more than 1e-4 but within 0.2,
        // and by 3.1 s it is back exactly.
        Assert.InRange(Vector3.Distance(home, At("Main Camera")), 1e-4f, 0.2f);
        Game.Play("wait 0.2");
        Assert.Equal(home, At("Main Camera"));
        float low = 2;
        float high = 0;
        // Taking 35 samples 0.2 s apart covers 7 s. Over that time the scale must reach 0.9 to
        // 0.91 at its low and 1.09 to 1.1 at its high.
        for (int i = 0; i < 35; i++)
        {
            Game.Play("wait 0.2");
            float scale = Game.Find("Plush").transform.localScale.x;
            low = System.Math.Min(low, scale);
            high = System.Math.Max(high, scale);
        }
        Assert.InRange(low, 0.9f, 0.91f);
        Assert.InRange(high, 1.09f, 1.1f);
    }

    [Fact]
    public void NoteShowsInsideTogglePairStaysOppositeKeyIsCollected()
    {
        Game.Play("move Player -6 0 -4", "wait 0.1");
        Assert.True(Active("NoteMessage"));
        Game.Play("move Player 0 0 0", "wait 0.1");
        Assert.False(Active("NoteMessage"));
        // LampOff starts hidden while the glow is on; after the lights change, the two swap.
        Assert.False(Active("LampOff"));
        Game.Play("call Lamps StartChangeLights", "wait 1.7");
        Assert.False(Active("LampGlow"));
        Assert.True(Active("LampOff"));
        // No play turns the glow back on; the pair must follow it.
        Game.Find("LampGlow").SetActive(true);
        Game.Play("wait 0.1");
        Assert.False(Active("LampOff"));
        Game.Play("move Player -3 0 -6", "wait 0.1");
        // Walking onto (−3, 0, −6) removes Key from the scene and spawns particles exactly there.
        Assert.DoesNotContain(Host.Objects, o => o.name == "Key");
        Assert.Equal(new Vector3(-3, 0, -6), At("Particles(Clone)"));
    }
}
