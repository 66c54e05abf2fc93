using UnityEngine;

/// <summary>
/// One step of a level's mission chain, a child of the level's MissionHandle. Subclasses wait for
/// their own trigger, then complete and start the next step.
/// </summary>
public class MissionNode : MonoBehaviour
{
    public bool isActive;
    public string nodeName;
    public MissionHandle missionHandle;

    public virtual void MissionInit()
    {
        isActive = false;
    }

    public virtual void MissionStart()
    {
        isActive = true;
        name = nodeName + "--Running...";
        if (missionHandle == null)
        {
            missionHandle = transform.parent.GetComponent<MissionHandle>();
        }
    }

    public virtual void MissionComplete()
    {
        isActive = false;
    }

    public void StartNextNodes()
    {
        missionHandle.StartNextNodes(this);
    }
}
