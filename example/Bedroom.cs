using Cinemachine;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;
using UnityEngine.UI;

public static partial class Scenes
{
    // The child's bedroom: wood floor x, z in -10..10, a ceramic one beyond x = 10, the wall at z = -10.
    static void Bedroom()
    {
        // First, so its Update reads Space before the InputManager's pick up or drop.
        GameObject cabinet = Make("Cabinet", new Vector3(-6, 0, 6));

        CinemachineVirtualCamera camWall = LevelCameras(new Vector3(0, 6, -12), new Vector3(25, 0, 0));
        camWall.name = "CamWall";
        Camera.main.gameObject.AddComponent<CameraShake>();
        CinemachineVirtualCamera camNoWall = VirtualCamera("CamNoWall", new Vector3(-3, 3, -15), new Vector3(10, 20, 0), 0);
        CameraCullingMaskSwitcher masks = Make("MaskSwitcher", Vector3.zero).AddComponent<CameraCullingMaskSwitcher>();
        masks.camWithWall = camWall;
        masks.camWithoutWall = camNoWall;
        masks.maskWithWall = -1;
        masks.maskWithoutWall = ~(1 << WallLayer);
        GameObject wall = Make("Wall", new Vector3(0, 0, -10));
        wall.layer = WallLayer;
        Box(wall, new Vector3(20, 3, 0.2f), false);
        CamSwitcher switcher = Zone("CamZone", new Vector3(0, 0, -8)).AddComponent<CamSwitcher>();
        Set(switcher, "activeCam", camNoWall);
        Set(switcher, "newPriority", 20);

        GameObject post = Make("PostProcess", Vector3.zero);
        FocusOnPlayer focus = post.AddComponent<FocusOnPlayer>();
        focus.volume = post.AddComponent<Volume>();
        focus.volume.profile.Add<DepthOfField>();
        focus.cameraPostProcessSettings = new[]
        {
            new FocusOnPlayer.CameraPostProcessSettings { virtualCamera = camWall, aperture = 5, focalLength = 300 },
            new FocusOnPlayer.CameraPostProcessSettings { virtualCamera = camNoWall, aperture = 2, focalLength = 120 }
        };

        Floor("WoodFloor", "Wood", Vector3.zero, new Vector3(20, 0.1f, 20));
        Floor("CeramicFloor", "Ceramic", new Vector3(15, 0, 0), new Vector3(10, 0.1f, 20));

        InputManager input = Managers();
        GameObject player = Player(input, Vector3.zero);
        focus.playerTransform = player.transform;
        ControlTutorial tutorial = player.AddComponent<ControlTutorial>();
        tutorial.TABInstruction = Prompt("TABPrompt");
        tutorial.WASDInstructions = Prompt("WASDPrompt");
        tutorial.SPACEBARInstructions = Prompt("SPACEPrompt");
        tutorial.pickableLayer = 1 << PickableLayer;
        Image bar = Make("ProgressBar", Vector3.zero).AddComponent<Image>();
        bar.fillAmount = 0;
        player.AddComponent<FillBar>().progressBar = bar;

        // Its pivot at its centre, so it rests at y = 0.25 exactly, frame after frame.
        GameObject ball = Make("Ball", new Vector3(-3, 0.25f, 0));
        ball.tag = "Pickable";
        ball.layer = PickableLayer;
        Box(ball, new Vector3(0.5f, 0.5f, 0.5f), false).center = Vector3.zero;
        ball.AddComponent<Rigidbody>();

        GameObject particles = Particles();
        BoxInteraction box = Zone("Box", new Vector3(6, 0, 0)).AddComponent<BoxInteraction>();
        box.interactionSlider = Make("BoxSlider", Vector3.zero).AddComponent<Slider>();
        box.particleEffect = particles;
        box.messageText = Text("BoxMessage", "");
        GameObject door = Zone("Door", new Vector3(6, 0, 6));
        door.tag = "Door";
        DoorInteraction doorInteraction = door.AddComponent<DoorInteraction>();
        doorInteraction.messageText = Text("DoorMessage", "");
        doorInteraction._sceneToLoad = "BUILD_PUZZLE1";
        doorInteraction.boxInteraction = box;
        box.doorInteraction = doorInteraction;

        CabinetAnimator cabinetAnimator = cabinet.AddComponent<CabinetAnimator>();
        cabinetAnimator.cabinetAnimator = cabinet.AddComponent<Animator>();
        cabinetAnimator.playerPickUp = player.GetComponent<PickUp>();
        cabinetAnimator.inputManager = input;
        cabinetAnimator.cabinetArea = Make("CabinetArea", new Vector3(-6, 0, 5), cabinet.transform).transform;
        cabinet.AddComponent<SmallCabinetSounds>();
        Make("Bookshelf", new Vector3(-8, 0, 8)).AddComponent<BookshelfSounds>();

        // The blackout turns LampGlow off for good and shows Eyes; the toggle then lights LampOff.
        GameObject lamps = Make("Lamps", new Vector3(8, 0, 8));
        Make("Light1", new Vector3(8, 2, 8), lamps.transform).AddComponent<Light>().intensity = 2;
        Make("Light2", new Vector3(8, 2, -8), lamps.transform).AddComponent<Light>();
        Blackout blackout = lamps.AddComponent<Blackout>();
        GameObject glow = Make("LampGlow", new Vector3(8, 2, 8), lamps.transform);
        GameObject eyes = Make("Eyes", new Vector3(-8, 1, 9));
        GameObject lampOff = Make("LampOff", new Vector3(8, 2, 8), lamps.transform);
        eyes.SetActive(false);
        lampOff.SetActive(false);
        blackout.lightsOn = new[] { glow };
        blackout.lightsOff = new[] { eyes };
        ToggleOnOff toggle = Make("LampToggle", Vector3.zero).AddComponent<ToggleOnOff>();
        toggle.monitoredObject = glow;
        toggle.objectToActivate = lampOff;

        Make("Plush", new Vector3(-8, 0, 0)).AddComponent<BreathingEffect>();
        Zone("Note", new Vector3(-6, 0, -4)).AddComponent<TextTrigger>().messageText = Text("NoteMessage", "La llave está debajo de la cama.");
        GameObject key = Make("Key", new Vector3(-3, 0, -6));
        Box(key, new Vector3(0.5f, 0.5f, 0.5f), true);
        key.AddComponent<Collectible>().particleEffect = particles;
        GameObject creepy = Zone("CreepyZone", new Vector3(3, 0, -5));
        creepy.AddComponent<CinematicCreepyActivation>()._creepyCinematic = Director("CreepyCinematic", 2, creepy.transform);

        GameObject car = Make("ToyCar", new Vector3(-8, 0, -8));
        car.transform.eulerAngles = new Vector3(0, -90, 0);
        CharacterController controller = car.AddComponent<CharacterController>();
        controller.center = new Vector3(0, 0.2f, 0);
        controller.size = new Vector3(0.4f, 0.4f, 0.6f);
        car.AddComponent<TankMovement>();
        Make("BedroomManager", Vector3.zero).AddComponent<BedroomManager>();

        static GameObject Prompt(string name)
        {
            GameObject prompt = Make(name, Vector3.zero);
            prompt.AddComponent<CanvasGroup>();
            return prompt;
        }
    }
}
