/*
 * Runs a mission step that shows a tip after delayTime, moves it under the root's parent and sets
 * TimeManager.scale to 0. From one second later, a left mouse click completes the step. Completion
 * hides the tip, moves it back under this node, restores the scale to 1 and starts the next nodes.
 */
using UnityEngine;
using DG.Tweening;
using DarkTonic.MasterAudio;

public class TipNode : MissionNode
{
    public bool readOver;
    public GameObject tip;
    public float delayTime = 1;
    private bool doOnce = true;

    public override void MissionInit()
    {
        base.MissionInit();
        tip.SetActive(false);
    }

    public override void MissionStart()
    {
        // The base MissionStart is not called; this sets isActive, renames the object and finds
        // missionHandle on the parent itself.
        isActive = true;
        name = nodeName + "--Running...";
        if(missionHandle==null)
        {
            missionHandle = transform.parent.GetComponent<MissionHandle>();
        }
        // Invoke finds ShowTip by name after delayTime seconds.
        Invoke("ShowTip",delayTime);
    }

    private void ShowTip()
    {
        tip.transform.parent = transform.root.parent;
        tip.SetActive(true);
        TimeManager.scale = 0;
        // readOver turns true one second after the tip appears, so clicks in that first second are
        // ignored.
        DOVirtual.DelayedCall(1, ReadOver);
    }

    private void ReadOver()
    {
        readOver = true;
    }
    void Update()
    {
        if(readOver)
        {
            if(doOnce)
            {
                if (Input.GetMouseButtonDown(0))
                {
                    // readOver is never reset, so clearing doOnce is what keeps later clicks from
                    // completing the step again.
                    doOnce = false;
                    MissionComplete();
                }
            }
        }
    }

    public override void MissionComplete()
    {
        base.MissionComplete();
        tip.SetActive(false);
        tip.transform.parent = transform;
        TimeManager.scale = 1;
        StartNextNodes();
    }
}
