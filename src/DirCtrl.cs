/*
 * Tracks a forward or reverse flag that OnUp sets and OnDown clears, starting forward on Start.
 */
using UnityEngine;
using CnControls;
public class DirCtrl:MonoBehaviour
{
	public DpadAxis button;
	public bool isForward=true;
	public TwoStateButton dButton;
	public TwoStateButton rButton;
	void Start ()
	{
		OnUp();
	}
	public void OnUp()
	{
		isForward=true;
	}
	public void OnDown()
	{
		isForward=false;
	}
}
