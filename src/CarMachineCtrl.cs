using UnityEngine;

/// <summary>
/// The bus's dashboard machines; the level switches its radio with the music.
/// </summary>
public class CarMachineCtrl : MonoBehaviour
{
    public RadioUI radioui;
}
