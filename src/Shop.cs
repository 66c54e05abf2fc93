/*
 * Sets up the coin-purchase buttons from editor context menus and returns to the previous scene.
 * GetCashButtons gathers child buttons ordered by sibling index; FillInfos then copies key, price,
 * coin count and icon from the parallel lists at the same index, so each list needs at least as
 * many entries as there are buttons.
 */
using UnityEngine;
using System.Collections.Generic;
public class Shop : MonoBehaviour {

	public List<BuyCashButton> cashButtons = new List<BuyCashButton>();
	public List<Sprite> cashButtonsIcons = new List<Sprite>();
	public List<string> itemsPurchaseKey=new List<string>();
	public List<float> itemsPurchasePrice = new List<float>();
	public List<int> itemsAddCoinCount  = new List<int>();
	public int hotCount=3;
	// Use this for initialization
	void Start () {
	
	}


	[ContextMenu("GetCashButtons")]
	public void GetCashButtons()
	{
		cashButtons.Clear();
		cashButtons.AddRange(gameObject.GetComponentsInChildren<BuyCashButton>());
		cashButtons.Sort((a,b)=>a.transform.GetSiblingIndex()-b.transform.GetSiblingIndex());
	}
	[ContextMenu("FillInfos")]
	public void FillInfos()
	{
		for(int i=0;i<cashButtons.Count;i++)
		{
			cashButtons[i].key=itemsPurchaseKey[i];
			cashButtons[i].price=itemsPurchasePrice[i];
			cashButtons[i].AddCoin=itemsAddCoinCount[i];
			cashButtons[i].FillInfo();
			cashButtons[i].icon.sprite=cashButtonsIcons[i];
			cashButtons[i].icon.SetNativeSize();
			// The last hotCount buttons show their hot badge: with six buttons and hotCount 3,
			// indices 3 to 5 are marked.
			if(i<cashButtons.Count-hotCount)
			{
				if(cashButtons[i].hotImage)
					cashButtons[i].hotImage.gameObject.SetActive(false);
			}
			else if(cashButtons[i].hotImage)
					cashButtons[i].hotImage.gameObject.SetActive(true);
		}
	}

	public void Back () {
		// Only Garage is reached through Loading; any other previous scene goes through
		// ChangeScene.
		if(ChangeScene.lastSceneName=="Garage")
			Loading.LoadScene(ChangeScene.lastSceneName);
		else
			ChangeScene.StartChange(ChangeScene.lastSceneName,2);

	}

	void OnBuy1()
	{
		
	}
	
	void OnBuy2()
	{
		
	}
	
	void OnBuy3()
	{
		
	}
	void OnBuy4()
	{
		
	}
	
	void OnBuy5()
	{
		
	}
	
	void OnBuy6()
	{
		
	}
}
