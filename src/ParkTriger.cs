using UnityEngine;

/// <summary>
/// One part of a parking area: counts the car's colliders inside it (those under the object
/// tagged "Player") and keeps the last one that entered as target.
/// </summary>
public class ParkTriger : MonoBehaviour
{
    public int hitCount;
    public Transform target;

    void OnTriggerEnter(Collider other)
    {
        if (other.transform.root.tag == "Player")
        {
            hitCount++;
            target = other.transform;
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.transform.root.tag == "Player")
        {
            hitCount--;
        }
    }
}
