/*
 * Shows a dialog prefab loaded from Resources and keeps at most one open through a static
 * reference. AddInfo destroys any earlier dialog and parents the new one under FWindow2 if a
 * "gas"-tagged object exists, or FWindow otherwise. It then fills in the text and callback names
 * and picks the buttons and background. OnYes and OnNo send the choice to the target by
 * SendMessage, then destroy the dialog.
 */
using UnityEngine;
using UnityEngine.UI;

public class InfoWindowsCtrl : MonoBehaviour {

	/// <summary>
	/// Holds the latest dialog made by AddInfo; the next call destroys the one it still points to.
	/// </summary>
	private static InfoWindowsCtrl sington;
	public Text info;
	public Transform body;
	public GameObject messTarget;
	public string messFunction; 
	public string noFunction;

	public GameObject ok;
	public GameObject yes;
	public GameObject no;
	public GameObject BG;
	public GameObject NOAD_BG;

	public void OnYes()
	{
		messTarget.SendMessage(messFunction);
		GameObject.Destroy(this.gameObject);
	}

	public void OnNo()
	{
		// An empty name, which is the default, means No only closes the dialog.
		if(noFunction != string.Empty)
		{
			messTarget.SendMessage(noFunction);
		}
		GameObject.Destroy(this.gameObject);
	}

	public static void AddInfo(GameObject target , string info , string yesFunction = "" , bool isTip = false,string nofunction="")
	{
		if(sington != null)
		{
			Destroy(sington.gameObject);
		}

		sington = ((GameObject)Instantiate(Resources.Load("Dialog"))).GetComponent<InfoWindowsCtrl>();

        if(GameObject.FindGameObjectWithTag("gas") != null)
		    sington.transform.parent = GameObject.Find("FWindow2").transform;
		else
            sington.transform.parent = GameObject.Find("FWindow").transform;

        sington.transform.localScale = Vector3.one;
        sington.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
        sington.info.text = info;
        sington.messTarget = target;
        sington.messFunction = yesFunction;
        sington.noFunction = nofunction;
        // Tip mode hides Yes and No by zero scale, so only OK shows, while all three objects stay
        // active.
        if(isTip == true)
        {
            sington.ok.transform.localScale = new Vector3(1f, 1f, 1f);
            sington.yes.transform.localScale = new Vector3(0f, 0f, 0f);
            sington.no.transform.localScale = new Vector3(0f , 0f , 0f);
        }
        else
        {
            sington.ok.transform.localScale = new Vector3(0f, 0f, 0f);
            sington.yes.transform.localScale = new Vector3(1f, 1f, 1f);
            sington.no.transform.localScale = new Vector3(1f, 1f, 1f);
        }
        // These substring checks are case-sensitive; a match swaps in the alternate background.
        if(info.Contains("Please check") || info.Contains("No Ad Available") || info.Contains("PLEASE CHECK YOUR"))
            {
                sington.BG.gameObject.SetActive(false);
                sington.NOAD_BG.gameObject.SetActive(true);
            }
        else
        {
            sington.BG.gameObject.SetActive(true);
            sington.NOAD_BG.gameObject.SetActive(false);
        }
	}
}
