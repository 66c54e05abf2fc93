/*
 * Runs a mission step that, 0.1 seconds after starting, moves and turns the user car to this
 * node's own transform and then completes. Completion starts the next nodes and stores the car's
 * new pose, plus the connected body's pose when there is one.
 */
using UnityEngine;
using DG.Tweening;

// 为了在去到指定点直接瞬移汽车位置
public class SetCarPositionNode : MissionNode
{
    public GameObject view;
    public override void MissionInit()
    {
        // view is hidden at init, and nothing in this node shows it again.
        view.SetActive(false);
        base.MissionInit();
    }
    public override void MissionStart()
    {
        base.MissionStart();
        // Invoke looks the method up by name, so renaming SetCarPosition stops the teleport
        // without a compile error.
        Invoke("SetCarPosition", 0.1f);
    }
    private void SetCarPosition()
    {
        // The transform is set directly, so the pose stored in MissionComplete is the teleport
        // target.
        Transform car = FindObjectOfType<CarParkGameRule>().userCar.transform;
        car.position = transform.position;
        car.eulerAngles = transform.eulerAngles;
        MissionComplete();
    }
    public override void MissionComplete()
    {
        base.MissionComplete();
        StartNextNodes();
        CarParkGameRule.single.StorePosition(CarParkGameRule.single.userCar.transform.position, CarParkGameRule.single.userCar.transform.eulerAngles);

        if (CarParkGameRule.single.userCar.GetComponent<PartyBus>().nowConnetBody != null)                      // 没到停车点之前都把车身的位置认为是 原位
        {
            CarParkGameRule.single.StorePosition2(CarParkGameRule.single.userCar.GetComponent<PartyBus>().nowConnetBody.transform.position, CarParkGameRule.single.userCar.GetComponent<PartyBus>().nowConnetBody.transform.eulerAngles);
        }

    }
}
