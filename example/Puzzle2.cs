using UnityEngine;

// The rat-and-plate level. Puzzles stand south of a layer-6 wall (z = 13); the enemy patrols north of it.
public static partial class Scenes
{
    static void Puzzle2()
    {
        LevelCameras(new Vector3(0, 14, -12), new Vector3(45, 0, 0));
        Player(Managers(), Vector3.zero);
        Floor("Floor", "Wood", Vector3.zero, new Vector3(40, 1, 40));

        Pickable("Cheese", new Vector3(3, 0, -3), CheeseLayer);
        Pickable("Poison", new Vector3(6, 0, -3), PoisonLayer).IsPoison = true;
        Pickable("Iron", new Vector3(-3, 0, -3), PickableLayer);

        GameObject ratPlate = Zone("RatPlate", new Vector3(6, 0, 4), out Transform ratSpot);
        GameObject rats = Make("Rats", new Vector3(9, 0, 4));
        PuzzleRat puzzleRat = rats.AddComponent<PuzzleRat>();
        MagnetRatPlate magnetRatPlate = ratPlate.AddComponent<MagnetRatPlate>();
        magnetRatPlate.targetSpot = ratSpot;
        magnetRatPlate.platePuzzle = puzzleRat;
        GameObject rat = Make("Rat", Vector3.zero, Prefabs());
        Box(rat, new Vector3(0.3f, 0.3f, 0.6f), false);
        rat.AddComponent<Rigidbody>().isKinematic = true;
        puzzleRat.ratPrefab = rat;
        puzzleRat.deadRatPrefab = Pickable("DeadRat", Vector3.zero, DeadRatLayer).gameObject;
        puzzleRat.deadRatPrefab.transform.SetParent(Prefabs());
        puzzleRat.ratEatingSound = Make("RatEatingSound", rats.transform.position, rats.transform);
        puzzleRat.ratEatingSound.SetActive(false);
        puzzleRat.ratSpawnPoint = Make("RatSpawnPoint", new Vector3(10, 0, 7), rats.transform).transform;
        puzzleRat.eatingSpot = Make("EatingSpot", new Vector3(7.5f, 0, 4), rats.transform).transform;
        puzzleRat.cheeseLayer = 1 << CheeseLayer;
        puzzleRat.poisonLayer = 1 << PoisonLayer;

        GameObject doorPlate = Zone("DoorPlate", new Vector3(0, 0, 6), out Transform doorSpot);
        GameObject plate = Make("Plate", doorSpot.position, doorPlate.transform);
        PlatePuzzle platePuzzle = plate.AddComponent<PlatePuzzle>();
        platePuzzle.plateAnimator = plate.AddComponent<Animator>();
        platePuzzle.plateObject = plate;
        platePuzzle.deadRatLayer = DeadRatLayer;
        platePuzzle.puzzleTimeline = Director("PlateTimeline", 2, plate.transform);
        plate.AddComponent<PlateSounds>();
        MagnetDoorPlate magnetDoorPlate = doorPlate.AddComponent<MagnetDoorPlate>();
        magnetDoorPlate.targetSpot = doorSpot;
        magnetDoorPlate.platePuzzle = platePuzzle;

        GameObject magnet = Zone("Magnet", new Vector3(-4, 0, 4), out Transform magnetSpot);
        magnet.AddComponent<Magnet>().targetSpot = magnetSpot;

        GameObject gate = Make("Gate", new Vector3(-9, 0, 7));
        BoxPlacementChecker checker = gate.AddComponent<BoxPlacementChecker>();
        Set(checker, "puzzleDone", gate.AddComponent<Animator>());
        checker.targetTransform = gate.transform;
        checker.positionTolerance = 0.5f;
        checker.box1 = Pickable("Box1", new Vector3(-8, 0, -3), PickableLayer, 0.8f).gameObject;
        checker.box2 = Pickable("Box2", new Vector3(-10, 0, -3), PickableLayer, 0.8f).gameObject;
        checker.target1 = Make("Target1", new Vector3(-8, 0, 3));
        checker.target2 = Make("Target2", new Vector3(-10, 0, 3));

        GameObject wall = Make("Wall", new Vector3(0, -0.5f, 13));
        wall.layer = WallLayer;
        Box(wall, new Vector3(16, 3, 0.4f), false);

        Enemy enemy = Make("Enemy", new Vector3(-3, 0, 16)).AddComponent<Enemy>();
        Set(enemy, "_playerLayer", (LayerMask)(1 << PlayerLayer));
        Set(enemy, "_obstacleLayer", (LayerMask)(1 << WallLayer));
        enemy._pointA = Make("PointA", enemy.transform.position).transform;
        enemy._pointB = Make("PointB", new Vector3(3, 0, 16)).transform;

        // A thing the player can carry: tag Pickable, a solid box, a Rigidbody.
        static Identify Pickable(string name, Vector3 position, int layer, float size = 0.4f)
        {
            GameObject o = Make(name, position);
            o.tag = "Pickable";
            o.layer = layer;
            Box(o, new Vector3(size, size, size), false);
            o.AddComponent<Rigidbody>();
            return o.AddComponent<Identify>();
        }

        // A low trigger zone, under a held object, with its target spot at its centre.
        static GameObject Zone(string name, Vector3 position, out Transform spot)
        {
            GameObject zone = Make(name, position);
            Box(zone, new Vector3(0.6f, 1, 0.6f), true);
            spot = Make(name + "Spot", position, zone.transform).transform;
            return zone;
        }
    }
}
