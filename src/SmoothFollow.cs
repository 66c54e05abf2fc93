using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The level camera: follows the target from the named view that is chosen, easing towards it
/// each frame after the target has moved, and looks at the target.
/// </summary>
public class SmoothFollow : MonoBehaviour
{
    [Serializable]
    public class View
    {
        public string name;
        public float distance = 10;
        public float height = 5;
    }

    public Transform target;
    public List<View> views = new List<View>();
    public string nowView;
    public float damping = 3;

    /// <summary>
    /// An unknown name keeps the camera where it is. immediate jumps to the view at once instead of
    /// easing there.
    /// </summary>
    public void ChangeCameraByName(string name, bool immediate = false)
    {
        nowView = name;
        if (immediate)
        {
            Follow(1);
        }
    }

    void LateUpdate()
    {
        Follow(damping * Time.deltaTime);
    }

    void Follow(float t)
    {
        View view = views.Find(v => v.name == nowView);
        if (view == null)
        {
            return;
        }
        // Behind the target by distance along its forward, raised by height.
        Vector3 wanted = target.position - target.forward * view.distance + Vector3.up * view.height;
        transform.position = Vector3.Lerp(transform.position, wanted, t);

        Vector3 dir = target.position - transform.position;
        float flat = (float)Math.Sqrt(dir.x * dir.x + dir.z * dir.z);
        transform.eulerAngles = new Vector3((float)(-Math.Atan2(dir.y, flat) * 180 / Math.PI), (float)(Math.Atan2(dir.x, dir.z) * 180 / Math.PI), 0);
    }
}
