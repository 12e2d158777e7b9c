/*
 * Drives the menus, the pause screen and hearing through the Game harness. Each test loads a scene
 * with Game.Load and feeds scripted steps to Game.Play: calls on named objects, key presses or
 * releases, and waits in seconds. It then checks objects, the cursor, camera state or lines in
 * Game.Log. Three tests also count subscribers in the static EventManager._events after a load.
 */
using System.Linq;
using Cinemachine;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    [Fact]
    public void StartFadesInWithCursorLockedThenCreditsAndExit()
    {
        Game.Load("MainMenu");
        Assert.False(Game.Find("BuildMessage").activeSelf);
        // One second after StartGame the fade is about half way, with alpha between 0.45 and 0.55.
        // After 1.5 s more it has reached 0 and the Fade object is switched off.
        Game.Play("call Menu StartGame", "wait 1");
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Assert.False(Cursor.visible);
        Assert.InRange(Game.Get<Image>("Fade").color.a, 0.45f, 0.55f);
        Game.Play("wait 1.5");
        Assert.Equal(0f, Game.Get<Image>("Fade").color.a);
        Assert.False(Game.Find("Fade").activeSelf);
        Game.Play("call Menu ShowCredits");
        Assert.True(Game.Find("Credits").activeSelf);
        Game.Play("call Menu BackToMainMenu");
        Assert.False(Game.Find("Credits").activeSelf);
        Game.Play("call Menu ExitGame");
        // Assert.Contains on the log list needs an entry equal to "Application.Quit", not just a
        // line that contains it.
        Assert.Contains("Application.Quit", Game.Log);
    }

    [Fact]
    public void SceneButtonsLoadTheMenuAndQuit()
    {
        Game.Load("WinScreen");
        // A 0.04 s wait is enough for the load. Pause and ExitGame must then each have exactly one
        // receiver, so the load must leave no extra subscriptions on them.
        Game.Play("call Menu LoadScene MainMenu", "wait 0.04");
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        Assert.NotNull(GameObject.Find("MenuCam1"));
        Assert.Single(EventManager._events[EventType.Pause].GetInvocationList());
        Assert.Single(EventManager._events[EventType.ExitGame].GetInvocationList());
        Game.Load("LoseScreen");
        Game.Play("call Menu QuitGame");
        Assert.Contains("Application.Quit", Game.Log);
    }

    [Fact]
    public void UnknownSceneLogsAnErrorAndStays()
    {
        Game.Load("WinScreen");
        // An unknown name must leave WinScreen active and log a line that names the missing scene.
        Game.Play("call Menu LoadScene Nowhere", "wait 0.1");
        Assert.Equal("WinScreen", SceneManager.GetActiveScene().name);
        Assert.Contains(Game.Log, l => l.Contains("'Nowhere' couldn't be loaded"));
    }

    [Fact]
    public void MenuCamerasGoOneTwoThreeThenTheBlendFlips()
    {
        Game.Load("MainMenu");
        CinemachineBrain brain = Game.Get<CinemachineBrain>("Main Camera");
        Game.Play("wait 1");
        Assert.Equal("MenuCam1", brain.ActiveVirtualCamera.name);
        // Pressing T moves to MenuCam2 at once. MenuCam3 follows 5 s later with an EaseInOut
        // default blend, and that blend becomes Cut 3 s after that.
        Game.Play("press T");
        Assert.Equal("MenuCam2", brain.ActiveVirtualCamera.name);
        Game.Play("wait 5");
        Assert.Equal("MenuCam3", brain.ActiveVirtualCamera.name);
        Assert.Equal(CinemachineBlendDefinition.Style.EaseInOut, brain.m_DefaultBlend.m_Style);
        Game.Play("wait 3");
        Assert.Equal(CinemachineBlendDefinition.Style.Cut, brain.m_DefaultBlend.m_Style);
    }

    [Fact]
    public void PauseShowsTheMenuFreesTheCursorAndIgnoresGameplayKeys()
    {
        Game.Load("Bedroom");
        Game.Play("wait 3.2", "press Escape");
        Assert.True(Game.Find("VolumeMenu").activeSelf);
        Assert.True(Cursor.visible);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        // While the pause menu is open, R and Tab are ignored: no line starts with "Loaded scene"
        // and hearing stays off.
        Game.Play("press R", "press Tab", "wait 0.1");
        Assert.DoesNotContain(Game.Log, l => l.StartsWith("Loaded scene"));
        Assert.False(Game.Get<FeedbackManager>("Player").isHearing);
        Game.Play("press Escape");
        Assert.False(Game.Find("VolumeMenu").activeSelf);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
    }

    [Fact]
    public void RestartLoadsTheSameSceneFresh()
    {
        Game.Load("Bedroom");
        Vector3 start = Game.Find("Ball").transform.position;
        // The Ball is moved before R is pressed. Finding it back at its start after exactly one
        // Bedroom load shows the scene was rebuilt, and a single Restart receiver shows the reload
        // added no duplicate.
        Game.Play("wait 3.2", "move Ball 9 0 9", "press R", "wait 0.02");
        Assert.Equal(1, Game.Count("Loaded scene Bedroom"));
        Assert.Equal(start, Game.Find("Ball").transform.position);
        Assert.Single(EventManager._events[EventType.Restart].GetInvocationList());
    }

    [Fact]
    public void HearingFollowsTabAndTheHearHooks()
    {
        Game.Load("BUILD_PUZZLE2");
        FeedbackManager feedback = Game.Get<FeedbackManager>("Player");
        Animator animator = Game.Get<Animator>("Player");
        // Tab held before the 3.2 s wait leaves hearing off. Held after it, both hearing and the
        // IsUncovered animator flag follow the key.
        Game.Play("down Tab", "wait 0.1");
        Assert.False(feedback.isHearing);
        Game.Play("up Tab", "wait 3.2", "down Tab", "wait 0.1");
        Assert.True(feedback.isHearing);
        Assert.True(animator.GetBool("IsUncovered"));
        Game.Play("up Tab", "wait 0.1");
        Assert.False(feedback.isHearing);
        Assert.False(animator.GetBool("IsUncovered"));
        // ExecuteEvent and UnExecuteEvent called on the Player toggle the same state without Tab.
        Game.Play("call Player ExecuteEvent", "wait 0.02");
        Assert.True(animator.GetBool("IsUncovered"));
        Game.Play("call Player UnExecuteEvent");
        Assert.False(feedback.isHearing);
    }
}
