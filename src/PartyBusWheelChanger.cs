using UnityEngine;

/// <summary>
/// One wheel of the bus: its children are the wheel models, named by their resource; only the
/// named one is shown.
/// </summary>
public class PartyBusWheelChanger : MonoBehaviour
{
    public void UpdateWheel(string resource)
    {
        foreach (Transform wheel in transform)
        {
            wheel.gameObject.SetActive(wheel.name == resource);
        }
    }
}
