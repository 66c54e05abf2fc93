/*
 * Applies a car's stored look and handling to this vehicle: it reads the record keyed by CarName,
 * loads the paint texture from Resources under CarTex, passes the wheel resource to each wheel
 * changer and, when a car controller is present, sets steering and top speed. The two temp methods
 * preview only the trial wheel or the trial paint. Awake applies the saved look once and registers
 * for notifications named after the three methods.
 */
using UnityEngine;
using GameDataEditor;

public class PartyBus : MonoBehaviour {
	public Material body;
	public GameObject[] borads;
	public GameObject[] boradHolders;
	public Transform lan;
	public string CarName="car1";
	public GameObject nowConnetBody;
	public PartyBusWheelChanger[] wheelChangers;
	GDEItemData wheelData;
	// Use this for initialization
	void Awake () {
		FreashPartyBusSurface ();
		NotificationCenter.DefaultCenter.AddObserver(this, "FreashPartyBusSurface");
		NotificationCenter.DefaultCenter.AddObserver(this, "FreashPartyBusSurface_Temp_Wheel");
		NotificationCenter.DefaultCenter.AddObserver(this, "FreashPartyBusSurface_Temp_Color");

	}
	public void FreashPartyBusSurface()
	{

		GDECarData carData;
		Main.Sington ().GetGameDate ().TryGetCustom (CarName , out carData);
		if (carData != null) {
			Texture tex=(Texture)Resources.Load(@"CarTex/"+carData.nowpaint.resouce);
			body.SetTexture ("_MainTex",tex);
			for(int i=0;i<wheelChangers.Length;i++)
			{
				wheelChangers[i].UpdateWheel(carData.nowwheel.resouce);
			}
			if(GetComponent<RCCCarControllerV2>()!=null)
			{
				// Both stats grow linearly with the car level; for example handl 20, handlAdd 2
				// and nowLevel 3 give a steer angle of 26.
				GetComponent<RCCCarControllerV2>().steerAngle=carData.handl+(carData.nowLevel*carData.handlAdd);
				GetComponent<RCCCarControllerV2>().maxspeed=carData.speed+(carData.nowLevel*carData.speedAdd);
			}
		}
	}
	
	
	public void FreashPartyBusSurface_Temp_Wheel()
	{
		GDECarData carData;
		Main.Sington ().GetGameDate ().TryGetCustom (CarName , out carData);
		if (carData != null) {
			for(int i=0;i<wheelChangers.Length;i++)
			{
				wheelChangers[i].UpdateWheel(carData.tempwheel.resouce);
			}
		}
	}
	
	public void FreashPartyBusSurface_Temp_Color()
	{
		GDECarData carData;
		Main.Sington ().GetGameDate ().TryGetCustom (CarName , out carData);
		if (carData != null) {
			Texture tex=(Texture)Resources.Load(@"CarTex/"+carData.temppaint.resouce);
			body.SetTexture ("_MainTex",tex);
		}
	}
	
	[ContextMenu("GetWheelChange")]
	public void GetWheelChange()
	{
		wheelChangers=gameObject.GetComponentsInChildren<PartyBusWheelChanger>();
	}
}
