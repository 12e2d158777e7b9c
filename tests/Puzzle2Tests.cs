/*
 * Plays the second puzzle level through the Game harness, mostly by carrying objects. Carry stands
 * the player in front of an item, picks it up with Space, walks to a target and drops it. Begin
 * loads BUILD_PUZZLE2 and waits 3.2 s before any input, and Move builds the absolute move command.
 * Near and NoExceptions are the shared checks, and outcomes are read from positions, parents,
 * tags, Host.Objects and lines in Game.Log.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class Puzzle2Tests
{
    static void Begin()
    {
        Game.Load("BUILD_PUZZLE2");
        Game.Play("wait 3.2");
    }

    static string Move(float x, float z)
    {
        // Invariant formatting keeps a dot as the decimal separator, so -0.9 never becomes "-0,9"
        // under a comma locale.
        return System.FormattableString.Invariant($"move Player {x} 0 {z}");
    }

    // Walks up to the thing, picks it up, carries it so it drops at (x, z).
    static void Carry(string name, float x, float z)
    {
        Vector3 p = Game.Find(name).transform.position;
        // The player stands 0.9 short in z at both ends. For example, Carry("Box1", -8, 3) drops
        // from (-8, 0, 2.1), then waits 1 s.
        Game.Play(Move(p.x, p.z - 0.9f), "press Space");
        Game.Play(Move(x, z - 0.9f), "press Space", "wait 1");
    }

    static void Near(Vector3 expected, Vector3 actual)
    {
        // A position counts as a match within 0.15, and the failure message shows both vectors.
        Assert.True(Vector3.Distance(expected, actual) < 0.15f, $"{actual} is not near {expected}");
    }

    static void NoExceptions()
    {
        // Only lines that start with "Exception" count, not lines that merely mention it.
        Assert.DoesNotContain(Game.Log, l => l.StartsWith("Exception"));
    }

    [Fact]
    public void EnemyShuttlesChasesInViewAndPatrolsBehindWall()
    {
        Game.Load("BUILD_PUZZLE2");
        Enemy enemy = Game.Get<Enemy>("Enemy");
        Vector3 a = Game.Find("PointA").transform.position;
        Vector3 b = Game.Find("PointB").transform.position;
        // The enemy shuttles between the points. After 3 s it heads for PointA with x past 2.7,
        // and after 3 s more for PointB with x below -2.5.
        Game.Play("wait 3");
        Assert.Equal(a, enemy.targetPoint);
        Assert.True(enemy.transform.position.x > 2.7f);
        Game.Play("wait 3");
        Assert.Equal(b, enemy.targetPoint);
        Assert.True(enemy.transform.position.x < -2.5f);

        // In view: it leaves its line (z = 16) and turns to the player.
        Game.Play("wait 1", "move Player 3 0 14", "wait 0.5");
        Vector3 player = Game.Find("Player").transform.position;
        Assert.True(enemy.transform.position.z < 15.7f);
        Vector3 toPlayer = player - enemy.transform.position;
        Assert.True(Vector3.Angle(enemy.transform.forward, toPlayer) < 10);

        // In its cone but behind the wall: back on patrol to B.
        Game.Play("move Player 5 0 11", "wait 1.2");
        Assert.True(Vector3.Distance(enemy.transform.position, b) < 0.5f);
        NoExceptions();
    }

    [Fact]
    public void EnemyIgnoresPlayerBehindIt()
    {
        Game.Load("BUILD_PUZZLE2");
        // A player at (-3, 0, 16) must not draw the enemy, which is still beyond x = 0.9 a second
        // later.
        Game.Play("wait 1", "move Player -3 0 16", "wait 1");
        Assert.True(Game.Find("Enemy").transform.position.x > 0.9f);
    }

    [Fact]
    public void BoxesOnTargetsMoveGateOnceAndOKeyMovesItToo()
    {
        Begin();
        Transform gate = Game.Find("Gate").transform;
        float x = gate.position.x;
        // O moves the gate 4 in x without logging "done". The two boxes then move it another 4 and
        // log "done" once, and the extra second shows it is not repeated. Both moves fire Moving,
        // hence a count of 2.
        Game.Play("press O");
        Assert.Equal(x + 4, gate.position.x, 3);
        Assert.DoesNotContain("done", Game.Log);

        Carry("Box1", -8, 3);
        Carry("Box2", -10, 3);
        Game.Play("wait 1");
        Assert.Equal(1, Game.Count("done"));
        Assert.Equal(x + 8, gate.position.x, 3);
        Assert.Equal(2, Game.Count("Animator Gate: SetTrigger Moving"));
        NoExceptions();
    }

    [Fact]
    public void MagnetSnapsIronAndRefusesASecondThing()
    {
        Begin();
        Carry("Iron", -3.6f, 4);
        Vector3 spot = Game.Find("MagnetSpot").transform.position;
        Near(spot, Game.Find("Iron").transform.position);
        Assert.Contains("FMOD: PlayOneShot event:/PlayerLetGo at (-4.00, 0.00, 4.00)", Game.Log);

        // A second item dropped on the occupied spot is refused with a log line and stays near
        // where it was dropped, while the Iron stays snapped.
        Carry("Cheese", -3.6f, 4);
        Assert.Contains("Magnet: Spot already occupied.", Game.Log);
        Near(new Vector3(-3.6f, 0, 4), Game.Find("Cheese").transform.position);
        Near(spot, Game.Find("Iron").transform.position);
        NoExceptions();
    }

    [Fact]
    public void PlateReturnsIronThenDeadRatPlaysTimelineAndWins()
    {
        Begin();
        // On the plate, Iron becomes its child and is untagged. Within 5.5 s the plate's Move and
        // Return triggers fire, and Iron is released and tagged Pickable again.
        Carry("Iron", 0, 6);
        GameObject iron = Game.Find("Iron");
        Assert.Equal("Plate", iron.transform.parent.name);
        Assert.Equal("Untagged", iron.tag);
        Game.Play("wait 5.5");
        Assert.Contains("Animator Plate: SetTrigger Move", Game.Log);
        Assert.Contains("Animator Plate: SetTrigger Return", Game.Log);
        Assert.Null(iron.transform.parent);
        Assert.Equal("Pickable", iron.tag);
        Carry("Iron", -3, -3);
        Near(new Vector3(-3, 0, -3), iron.transform.position);

        Game.Play("call Plate PlayPlateSound");
        Assert.Contains("FMOD: PlayOneShot event:/PlateMove at (0.00, 0.00, 6.00)", Game.Log);

        KillRat();
        Carry("DeadRat(Clone)", 0, 6);
        // The timeline must start within 4 s of the dead rat reaching the plate, and the win
        // screen must load between 4 and 6 s after that.
        Game.Play("wait 4");
        Assert.Contains("PlayableDirector PlateTimeline: Play", Game.Log);
        Assert.DoesNotContain("Loaded scene WinScreen", Game.Log);
        Game.Play("wait 2");
        Assert.Contains("Loaded scene WinScreen", Game.Log);
        NoExceptions();
    }

    static void KillRat()
    {
        // The cheese is left for 2 s, then taken off before the poison goes on the same spot.
        Carry("Cheese", 6, 4);
        Game.Play("wait 2");
        Carry("Cheese", 3, -3);
        Carry("Poison", 6, 4);
    }

    [Fact]
    public void CheeseFeedsTheRatAndPoisonKillsIt()
    {
        Begin();
        Carry("Cheese", 6, 4);
        Game.Play("wait 2");
        Vector3 spot = Game.Find("EatingSpot").transform.position;
        Near(spot, Game.Find("Rat(Clone)").transform.position);
        Assert.True(Game.Find("RatEatingSound").activeSelf);

        Carry("Cheese", 3, -3);
        Carry("Poison", 6, 4);
        // Poison replaces the live Rat(Clone) with a DeadRat(Clone) at the eating spot.
        Assert.DoesNotContain(Host.Objects, o => o.name == "Rat(Clone)");
        Near(spot, Game.Find("DeadRat(Clone)").transform.position);
        Assert.Contains("FMOD: PlayOneShot event:/RatDie at (9.00, 0.00, 4.00)", Game.Log);
        Assert.False(Game.Find("RatEatingSound").activeSelf);
        NoExceptions();

        // Poison placed while the rat still walks kills it once.
        Begin();
        // Begin reloads the level. The item picked up from (3, -3.9) is taken to the eating spot
        // and brought back 0.6 s later. One dead rat and one RatDie line show that the rat dies
        // only once.
        Game.Play(Move(3, -3.9f), "press Space", Move(6, 3.1f), "press Space", "wait 0.6");
        Game.Play(Move(6, 3.1f), "press Space", Move(3, -3.9f), "press Space", "wait 0.1");
        Carry("Poison", 6, 4);
        Game.Play("wait 1");
        Assert.Single(Host.Objects, o => o.name == "DeadRat(Clone)");
        Assert.Equal(1, Game.Count("FMOD: PlayOneShot event:/RatDie at (9.00, 0.00, 4.00)"));
        Assert.False(Game.Find("RatEatingSound").activeSelf);
    }
}
