using UnityEngine;

/// <summary>
/// Marks a placeable object as poison or not for the rat puzzle.
/// </summary>
public class Identify : MonoBehaviour
{
    public bool IsPoison;
}
