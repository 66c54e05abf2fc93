using UnityEngine;

/// <summary>
/// The bus's two models: the outside one for the follow views, the inside one for the driver's
/// view.
/// </summary>
public class BusObjects : MonoBehaviour
{
    public GameObject outsideBusObject;
    public GameObject insideBusObject;
}
