/*
 * Runs a mission step that shows a guide marker and completes when an object named "ParkCube"
 * enters its trigger while the step is active. On completion it hides the marker, starts the next
 * nodes and stores the user car's pose, plus the connected body's pose when there is one.
 */
using UnityEngine;

public class GuidePointNode : MissionNode
{
    public GameObject view;
    public override void MissionInit()
    {
        base.MissionInit();
        view.SetActive(false);
    }
    public override void MissionStart()
    {
        base.MissionStart();
        view.SetActive(true);
    }
    public override void MissionComplete()
    {
        view.SetActive(false);
        base.MissionComplete();
        StartNextNodes();
        // The car's pose is stored after StartNextNodes has already run.
        CarParkGameRule.single.StorePosition(CarParkGameRule.single.userCar.transform.position, CarParkGameRule.single.userCar.transform.eulerAngles);

        if (CarParkGameRule.single.userCar.GetComponent<PartyBus>().nowConnetBody != null)                      // 没到停车点之前都把车身的位置认为是 原位
        {
            CarParkGameRule.single.StorePosition2(CarParkGameRule.single.userCar.GetComponent<PartyBus>().nowConnetBody.transform.position, CarParkGameRule.single.userCar.GetComponent<PartyBus>().nowConnetBody.transform.eulerAngles);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (isActive)
        {
            // The match is on the exact object name, so a collider with any other name never
            // completes this step.
            if (other.gameObject.name == "ParkCube")
            {
                MissionComplete();
            }

        }
    }

}
