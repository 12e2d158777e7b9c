using UnityEngine;
using FMODUnity;

/// <summary>
/// Holds the FMOD event references used by the game, one field per sound.
/// </summary>
public class FMODEvents : MonoBehaviour
{
    public static FMODEvents instance;

    [Header("Player")]
    public EventReference PlayerFootsteps = new EventReference { Path = "event:/PlayerFootsteps" };
    public EventReference PlayerKick = new EventReference { Path = "event:/PlayerKick" };
    public EventReference PlayerPickUp = new EventReference { Path = "event:/PlayerPickUp" };
    public EventReference PlayerLetGo = new EventReference { Path = "event:/PlayerLetGo" };

    [Header("Clues")]
    public EventReference Clock = new EventReference { Path = "event:/Clock" };
    public EventReference Electricity = new EventReference { Path = "event:/Electricity" };
    public EventReference Hammer = new EventReference { Path = "event:/Hammer" };
    public EventReference WaterDrops = new EventReference { Path = "event:/WaterDrops" };
    public EventReference Machine = new EventReference { Path = "event:/Machine" };

    [Header("Objects")]
    public EventReference BodyFall = new EventReference { Path = "event:/BodyFall" };
    public EventReference ForcingSmallCabinet = new EventReference { Path = "event:/ForcingSmallCabinet" };
    public EventReference MovingFurniture = new EventReference { Path = "event:/MovingFurniture" };
    public EventReference OpenSmallCabinet = new EventReference { Path = "event:/OpenSmallCabinet" };
    public EventReference PlateMove = new EventReference { Path = "event:/PlateMove" };
    public EventReference RatDie = new EventReference { Path = "event:/RatDie" };
    public EventReference RopeSqueak = new EventReference { Path = "event:/RopeSqueak" };
    public EventReference SmallGear = new EventReference { Path = "event:/SmallGear" };

    private void Awake()
    {
        instance = this;
    }
}
