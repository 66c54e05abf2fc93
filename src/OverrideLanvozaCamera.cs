using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The bus's own camera views: each replaces the follow camera's view of the same name, or is
/// added when the camera has none.
/// </summary>
public class OverrideLanvozaCamera : MonoBehaviour
{
    public List<SmoothFollow.View> views = new List<SmoothFollow.View>();

    public void OverrideTargetData(SmoothFollow follow)
    {
        foreach (SmoothFollow.View view in views)
        {
            follow.views.RemoveAll(v => v.name == view.name);
            follow.views.Add(view);
        }
    }
}
