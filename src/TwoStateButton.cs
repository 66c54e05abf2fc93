using UnityEngine;

/// <summary>
/// A button with two looks (the direction buttons of the level); the game only holds references to
/// it.
/// </summary>
public class TwoStateButton : MonoBehaviour
{
}
