using UnityEngine;

/// <summary>
/// The parking progress bar: fill is stretched along x to the progress, 0 to 1.
/// </summary>
public class ParkInfo : MonoBehaviour
{
    public Transform fill;

    public void SetBar(float progress)
    {
        fill.localScale = new Vector3(progress, 1, 1);
    }
}
