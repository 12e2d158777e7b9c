using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    // The player starts at the origin; the Wall is ahead (+Z), the Fuse to the right (+X), the clues
    // behind, and the Exit past the Wall.
    static void Puzzle1()
    {
        LevelCameras(new Vector3(0, 8, -10), new Vector3(30, 0, 0));
        InputManager input = Managers();
        GameObject player = Player(input, Vector3.zero);
        player.AddComponent<Puzzle1Manager>();
        Floor("Floor", "Wood", Vector3.zero, new Vector3(40, 1, 40));

        Clue<Puzzle1ClockClue>("ClockClue", "ClockEmitter", -9);
        Clue<Puzzle1WaterClue>("WaterClue", "WaterDropsEmitter", -3);
        Clue<Puzzle1HammerClue>("HammerClue", "HammerEmitter", 3);
        Clue<Puzzle1ElectricityClue>("ElectricityClue", "ElectricityEmitter", 9);

        GameObject machine = Make("Machine", new Vector3(0, 0, 8));
        SoundMachine sound = machine.AddComponent<SoundMachine>();
        RotatingBlades blades = Make("Blades", new Vector3(2, 3, 8)).AddComponent<RotatingBlades>();
        Make("AirConditioner", new Vector3(0, 3, 8)).AddComponent<AirConditioner>();

        GameObject wall = Make("Wall", new Vector3(0, 0, 4));
        Box(wall, new Vector3(8, 2, 1), true);
        InvisibleWall invisible = wall.AddComponent<InvisibleWall>();
        invisible.SoundMachine = sound;
        invisible.messageText = Text("WallMessage", "", wall.transform);
        GameObject bar = Make("Bar", Vector3.zero, wall.transform);
        bar.AddComponent<Image>();
        invisible.uIBarController = bar.AddComponent<UIBarController>();
        invisible._cinematic = Director("WallCinematic", 2, wall.transform);
        invisible._intputManager = input;

        GameObject doll = Make("Muniequito", new Vector3(8, 3, 3));
        doll.AddComponent<Animator>();
        MuniequitoAnimator muniequito = doll.AddComponent<MuniequitoAnimator>();
        Set(muniequito, "_listeningPoint", Make("ListeningPoint", new Vector3(8, 1.5f, 3), doll.transform).transform);
        GameObject dollZone = Zone("MuniequitoZone", new Vector3(5, 0, -4));
        dollZone.AddComponent<RotateMuniequito>().muniequito = muniequito;

        GameObject fuse = Zone("Fuse", new Vector3(8, 0, 0));
        PuzzleFuse puzzle = fuse.AddComponent<PuzzleFuse>();
        puzzle.muniequito = muniequito;
        puzzle._machineSound = machine;
        puzzle._rotatingBlades = blades;
        puzzle.playableDirector = Director("FuseCinematic", 2, fuse.transform);

        Make("Gear", new Vector3(-4, 2, 10)).AddComponent<GearRotation>();
        Make("MiniGear", new Vector3(-3, 2, 10)).AddComponent<MiniGearSounds>();
        Make("Roll", new Vector3(4, 1, 10)).AddComponent<RotatingRoll>();

        GameObject exit = Zone("Exit", new Vector3(0, 0, 10));
        Set(exit.AddComponent<NextLevel>(), "cinematicTimeline", Director("ExitCinematic", 2, exit.transform));

        GameObject timer = Make("Timer", Vector3.zero);
        timer.AddComponent<CountdownTimer>().timerText = Text("TimerText", "", timer.transform);

        GameObject scope = Make("Oscilloscope", new Vector3(-6, 0, 12));
        scope.AddComponent<ScriptUsageDspCapture>().targetTransform = scope.transform;
        Make("Visualizer", new Vector3(6, 0, 12)).AddComponent<AudioToShader>().material = new Material("AudioMaterial");
    }

    static void Clue<T>(string name, string tag, float x) where T : Component
    {
        GameObject zone = Zone(name, new Vector3(x, 0, -8));
        zone.tag = tag;
        zone.AddComponent<T>();
    }
}
