/*
 * Lets the player pick one of three control types, saves the choice under "CtrlType" and marks it
 * by enabling only the matching object in yess.
 */
using UnityEngine;

public class CtrlChoose : MonoBehaviour {

    public GameObject[] yess;

    public int nowChoose;
    void Start()
    {
        nowChoose = PlayerPrefs.GetInt("CtrlType");
        Freash();
    }

    /// <summary>
    /// The saved value is used as an index into yess, so yess needs an entry for each value 0 to 2.
    /// </summary>
    void Freash()
    {
        for (int i = 0; i < yess.Length; i++)
        {
            yess[i].SetActive(false);
        }
        yess[nowChoose].SetActive(true);
    }

    public void Choose1()
    {
        nowChoose = 0;
        PlayerPrefs.SetInt("CtrlType", nowChoose);
        Freash();
    }

    public void Choose2()
    {
        nowChoose = 1;
        PlayerPrefs.SetInt("CtrlType", nowChoose);
        Freash();
    }
    public void Choose3()
    {
        nowChoose = 2;
        PlayerPrefs.SetInt("CtrlType", nowChoose);
        Freash();
    }
}
