/*
 * Works as a one-shot checkpoint trigger: the first entry by a collider whose root is tagged
 * Player spawns an effect, plays a sound, notifies parents and the game rule, then completes the
 * linked mission node. If a linked node exists but is inactive, entries are ignored.
 */
using UnityEngine;

public class GuideNodeReward : MonoBehaviour {

    public MissionNode targetMissionNode;

    public GameObject eatEffect;
    public GameObject playerObj;

    public bool useRotate;
    public string eatSound = "Checkpoint";
    public string EnterSendMassage = "EnterMessage";
    public bool useArrow = true;

    /// <summary>
    /// Latch cleared on the first player entry and never reset here.
    /// </summary>
    bool doOnce = true;

    void Start()
    {
    }
    public void OnTriggerEnter(Collider other)
    {
		BusEnter(other);
    }

	public void BusEnter(Collider other)
	{
		{
			// Falls back to a MissionNode on this object. With none, no gating applies.
			if(targetMissionNode==null)
			{
				targetMissionNode = GetComponent<MissionNode>();
			}

			if(targetMissionNode!=null)
			{
				if(!targetMissionNode.isActive)
					return;
			}
		}

        if (other.transform.root.gameObject.tag == "Player" && doOnce)
        {
			doOnce = false;
            Instantiate(eatEffect, transform.position, transform.rotation);
            playerObj = other.transform.root.gameObject;

            // Runs after playerObj is set, because the message passes it.
            SendEnterMessage();

            DarkTonic.MasterAudio.MasterAudio.PlaySound(eatSound);

            if(targetMissionNode!=null)
            {
                targetMissionNode.MissionComplete();
            }

        }
    }

    public void SendEnterMessage()
    {
		// DontRequireReceiver avoids an error when no ancestor handles the message.
		gameObject.SendMessageUpwards(EnterSendMassage, playerObj,SendMessageOptions.DontRequireReceiver);
        CarParkGameRule.single.OnFreeModeCheckPointEnter();
    }

}
