using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The bus's cargo space: totleGoods counts the goods still aboard. A good that leaves the
/// trigger lowers it, one that comes back raises it, and each change posts "GoodChange".
/// </summary>
public class GoodTriger : MonoBehaviour
{
    public GameObject[] goods;
    public int totleGoods;

    List<GameObject> lost = new List<GameObject>();

    void OnTriggerExit(Collider other)
    {
        if (System.Array.IndexOf(goods, other.gameObject) >= 0 && !lost.Contains(other.gameObject))
        {
            lost.Add(other.gameObject);
            Freash();
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (lost.Remove(other.gameObject))
        {
            Freash();
        }
    }

    void Freash()
    {
        totleGoods = goods.Length - lost.Count;
        NotificationCenter.DefaultCenter.PostNotification(this, "GoodChange");
    }
}
