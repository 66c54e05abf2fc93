/*
 * Chooses a reward action at random, with probability proportional to each action's weight, and
 * can give a fixed first reward once. SetActionList turns the weights into normalized [start, end)
 * ranges in actionRateList. GetRandomActionIndex finds the range holding a random number, and
 * InvokeRandomAction fires that action. PlayRewardAnim shows a "+count" label and holds back the
 * reward until the animation time has passed.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Events;

public class FlyRewards : MonoBehaviour
{
    public bool onlyFirstGiftReward = true;
    private string GiftFlyRewardFirstTimePrefsKey = "GiftFlyRewardFirstReward";
    public ActionConfigure firstRewardAction = new ActionConfigure();
    public List<ActionConfigure> actionList = new List<ActionConfigure>();
    //随机数应落到的区间比例，x是选中事件应选项权值的下限比例，而y是上限比例
    public List<Vector3> actionRateList = new List<Vector3>();

    [System.Serializable]
    public class ActionConfigure
    {
        public float weight;
        public UnityEvent action = new UnityEvent();

        public ActionConfigure() { }
        public ActionConfigure(UnityAction action, float weight)
        {
            this.weight = weight;
            this.action.RemoveAllListeners();
            if (action != null)
            {
                this.action.AddListener(action);
            }            
        }
    }
    // Use this for initialization
    void Start()
    {
        if (actionList.Count != 0)
        {
            // Rebuilds the ranges from actions set in the inspector.
            SetActionList(actionList.ToArray());
        }
    }

    public void AddActionList(UnityAction action, float weight)
    {
        actionList.Add(new ActionConfigure(action, weight));
        // A copy is passed because SetActionList clears actionList before re-adding entries from
        // the array.
        this.SetActionList(actionList.ToArray());        
    }

    public void SetActionList(params ActionConfigure[] actions)
    {
        actionRateList.Clear();
        actionList.Clear();
        float allWeight = 0;
        for (int i = 0; i < actions.Length; i++)
        {
            // Before normalizing, each entry is (range start, range end, weight). Weights 1 and 3
            // give (0,1,1) and (1,4,3), which become (0,0.25,0.25) and (0.25,1,0.75).
            Vector3 rate = new Vector3(allWeight, (allWeight + actions[i].weight), actions[i].weight);
            allWeight += actions[i].weight;
            actionRateList.Add(rate);

            actionList.Add(actions[i]);
        }
        for (int i = 0; i < actionRateList.Count; i++)
        {
            actionRateList[i] /= allWeight;
        }
    }

    //随机选中一个Action事件
    public int GetRandomActionIndex()
    {
        float value = Random.Range(0, 1.0f);
        for (int i = 0; i < actionRateList.Count; i++)
        {
            // Returns -1 when no range holds the value. This happens with an empty list, or with a
            // total weight of zero, since that division leaves NaN.
            if (actionRateList[i].x <= value)
            {
                if (value < actionRateList[i].y)
                {
                    return i;
                }
            }
        }
        return -1;
    }

    public void InvokeRandomAction()
    {
        if (firstRewardAction.weight > 0)
        {
            // Zeroed first, so this instance tries the first reward only once, even when the saved
            // flag blocks it.
            firstRewardAction.weight = 0;
            // With onlyFirstGiftReward false, the saved flag is ignored and the first reward fires
            // once per instance.
            if (!onlyFirstGiftReward || PlayerPrefs.GetInt(GiftFlyRewardFirstTimePrefsKey, 0) == 0)
            {
                PlayerPrefs.SetInt(GiftFlyRewardFirstTimePrefsKey, 1);
                firstRewardAction.action.Invoke();
                Debug.Log(GiftFlyRewardFirstTimePrefsKey, gameObject);
                return;
            }
        }


        int index = GetRandomActionIndex();
        Debug.Log("Random Action Index " + index + " --> TIme  " + Time.time);
        if (index != -1)
        {
            UnityEvent e = actionList[index].action;
            if (e != null)
            {
                e.Invoke();
            }
        }
        else
        {
            Debug.LogError("Null Action", gameObject);
        }
    }

    public static void PlayRewardAnim(int count, Text rewardValueText, GetRewardAnim anim, System.Action rewardValueAction)
    {
        if (rewardValueText != null && anim != null)
        {
            rewardValueText.text = "+" + count.ToString();
            anim.PlayAnim();
            // The reward is applied only after anim.animTime. Without text or anim, it is applied
            // at once.
            DOVirtual.DelayedCall(anim.animTime, () =>
            {
                rewardValueAction();
            });
        }
        else
        {
            rewardValueAction();
        }
    }
}
