/*
 * Runs a mission step that shows a parking area and completes once the area reports success.
 * Completion plays a sound, switches the camera, swaps the user's vehicle to its outside model if
 * one is set, hides the area and starts the next nodes. The body connected to the vehicle is then
 * released by clearing its CharacterJoint connection and making its Rigidbody kinematic.
 */
using UnityEngine;

public class UnlockBodyNode : MissionNode
{
    public ParkArea parckAre;
    public override void MissionInit()
    {
        base.MissionInit();
        parckAre.gameObject.SetActive(false);
    }
    public override void MissionStart()
    {
        base.MissionStart();
        parckAre.gameObject.SetActive(true);
    }

    void Update()
    {
        if (isActive)
        {
            if (parckAre.succeed)
            {
                // The step completes, and the next nodes start, before the body is detached.
                MissionComplete();
                // The body is found through the root of the area's center target, not through
                // userCar; that root must carry a PartyBus with nowConnetBody set.
                GameObject body = parckAre.center.target.transform.root.gameObject.GetComponent<PartyBus>().nowConnetBody;
                body.GetComponent<CharacterJoint>().connectedBody = null;                                                   // 通过joint属性 将身体与载具分开
                // Once kinematic, the released body is no longer moved by physics.
                body.GetComponent<Rigidbody>().isKinematic = true;

            }
        }
    }
    public override void MissionComplete()
    {
        DarkTonic.MasterAudio.MasterAudio.PlaySound("BodyConnect");
        // Slot 0 becomes "Camera1" and the index returns to 0, then ChangeCameraByName is called
        // for "Camera1" and then "CarBack", in that order.
        FindObjectOfType<CarParkGameRule>().cameraList[0] = "Camera1";
        FindObjectOfType<CarParkGameRule>().nowCameraIndex = 0;
        FindObjectOfType<CarParkGameRule>().followCamera.ChangeCameraByName("Camera1", true);
        FindObjectOfType<CarParkGameRule>().followCamera.ChangeCameraByName("CarBack", true);

        if (CarParkGameRule.single.userCar.gameObject.GetComponent<BusObjects>().outsideBusObject != null)                  // 拆除完身体部件后, 载具变为半成品载具
        {
            CarParkGameRule.single.userCar.GetComponent<BusObjects>().outsideBusObject.SetActive(true);
            CarParkGameRule.single.userCar.GetComponent<BusObjects>().insideBusObject.SetActive(false);
            UITween.ShowTween("BusInfoShow");                                                                               // 界面提示载具的半成品效果
        }
        // Here the area is hidden inside MissionComplete, before the base completion and next
        // nodes run.
        parckAre.gameObject.SetActive(false);
        base.MissionComplete();
        StartNextNodes();
    }
}
