/*
 * Sets the shared isoutside flag and posts an "OutSide" notification when a "Player"-tagged object
 * enters this trigger.
 */
using UnityEngine;

public class OutSideTriger : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
    void OnTriggerEnter(Collider other)
    {
        // While isoutside is already true, further entries post nothing until other code clears
        // the flag.
        if (other.gameObject.tag == "Player" && CarParkGameRule.single.isoutside == false)
        {
            CarParkGameRule.single.isoutside = true;
            NotificationCenter.DefaultCenter.PostNotification(this, "OutSide");
        }
    }
}
