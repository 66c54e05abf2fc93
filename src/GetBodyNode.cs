/*
 * Runs a mission step that shows a parking area when it starts and checks it every frame until the
 * area reports success. On success it switches the follow camera to "Camera3", swaps the user's
 * vehicle to its outside model if one is set, plays a sound and records the connected body's pose.
 * It then hands control to the next nodes. MissionInit hides the area, so it stays hidden until
 * MissionStart shows it.
 */
using UnityEngine;

public class GetBodyNode : MissionNode
{
    public ParkArea parkAre;
    public override void MissionInit()
    {
        base.MissionInit();
        parkAre.gameObject.SetActive(false);
    }
    public override void MissionStart()
    {
        base.MissionStart();
        parkAre.gameObject.SetActive(true);
    }

    void Update()
    {
        if (isActive)
        {
            // succeed is read only while this node is active; the area is hidden right after
            // MissionComplete, once the next nodes have been started.
            if (parkAre.succeed)
            {
                MissionComplete();
                parkAre.gameObject.SetActive(false);
            }
        }
    }

    public override void MissionComplete()
    {
        // Slot 0 of cameraList becomes "Camera3" and nowCameraIndex returns to 0, so the stored
        // camera selection matches the camera switched to on the next line.
        FindObjectOfType<CarParkGameRule>().cameraList[0] = "Camera3";
        FindObjectOfType<CarParkGameRule>().nowCameraIndex = 0;
        FindObjectOfType<CarParkGameRule>().followCamera.ChangeCameraByName("Camera3", true);

        if (CarParkGameRule.single.userCar.gameObject.GetComponent<BusObjects>().outsideBusObject != null)                  // 拆除完身体部件后, 载具变为半成品载具
        {
            CarParkGameRule.single.userCar.GetComponent<BusObjects>().outsideBusObject.SetActive(true);
            CarParkGameRule.single.userCar.GetComponent<BusObjects>().insideBusObject.SetActive(false);
            UITween.ShowTween("BusInfoShow");                                                                               // 界面提示载具的半成品效果
        }

        DarkTonic.MasterAudio.MasterAudio.PlaySound("BodyConnect");                                                         // 音效重新连接了载具

        // With a connected body, its current position and Euler angles are passed to
        // StorePosition2; without one, nothing is stored.
        if (CarParkGameRule.single.userCar.GetComponent<PartyBus>().nowConnetBody != null )                                 // 变回正常载具需重新记录坐标
        {
            CarParkGameRule.single.StorePosition2(CarParkGameRule.single.userCar.GetComponent<PartyBus>().nowConnetBody.transform.position, CarParkGameRule.single.userCar.GetComponent<PartyBus>().nowConnetBody.transform.eulerAngles);
        }

        // The base completion runs only after the camera, model and pose changes, and
        // StartNextNodes follows it.
        base.MissionComplete();
        StartNextNodes();
    }

}
