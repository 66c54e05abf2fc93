/*
 * Detects a finished park: while the center trigger is hit, no side trigger is hit and the car's
 * horizontal speed is under 0.1, a timer counts toward completeTime behind a progress bar. On
 * reaching it, success is latched, control returns to the user's car, the bar is removed and
 * completion is announced by message and by notification.
 */
using UnityEngine;

public class ParkArea : MonoBehaviour
{
	public ParkTriger[] Sides;
	public ParkTriger center;
	public float angle;
	public float time;
	public float progress;
	public bool succeed;
	public GameObject parkinfo;
	public bool needDir;
	private float targetSpeed;
	public ParkInfo bar;
	public float completeTime = 2;
	public string ParkCompleteSendMessge = "ParkComplete";

	void Start ()
	{
	}

	void Update ()
	{
		if (succeed) {
			return;
		}
		if (center.hitCount > 0 && !succeed) {
			Vector3 targetSpeedVec3 = center.target.parent.GetComponent<Rigidbody> ().velocity;
			targetSpeedVec3.y = 0;
			targetSpeed = targetSpeedVec3.magnitude;
			if (Sides [0].hitCount == 0 && Sides [1].hitCount == 0 && Sides [2].hitCount == 0 && Sides [3].hitCount == 0 && center.hitCount > 0 && targetSpeed < 0.1f) {
				if (needDir) {  
					angle = Vector3.Angle (transform.forward, center.target.forward);
					
					// Beyond 45 degrees the timer pauses but is not reset.
					if (angle > 45f) {
						return;
					}
				}
				
				if (!bar) {
					bar = Instantiate (parkinfo).GetComponent<ParkInfo> ();
				}
				
				time += Time.deltaTime;
				
				if (time >= completeTime) {
					time = completeTime;
					
					succeed = true; 
					
					CarParkGameRule.single.userCar.canControl = true;
					if (bar) {
						Destroy (bar.gameObject);
					}
					gameObject.SendMessage ("ParkOK", center.target.gameObject, SendMessageOptions.DontRequireReceiver);
					NotificationCenter.DefaultCenter.PostNotification(this, ParkCompleteSendMessge);
				}
				bar.SetBar (progress);
			} else {
				// Any side hit or movement resets the timer, so the hold must be unbroken.
				time = 0;
			}
			
			progress = time / completeTime;
		} else {
			if (bar) {
				Destroy (bar.gameObject);
			}
		}
	}
}
