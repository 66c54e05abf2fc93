/*
 * Drives one level icon: on Start it loads that level's saved record through Main and shows either
 * the lock image or the earned stars. Clicking plays a click sound and, only when unlocked, stores
 * the level as the user's current level and loads the in-game scene.
 */
using UnityEngine;
using UnityEngine.UI;
using GameDataEditor;

public class LevelIcon : MonoBehaviour {
	public Text levelText;
	public GameObject lockimage;
	public Image[] stars;
	public Image star;

	public int level;

	public int starCount;
	public bool islock;

	public Text levelText2;
	// Use this for initialization
	void Start () {
		GDELevelDataData data = Main.Sington().GetNowLevelData(level);
		starCount = data.nowStars;
		if(data.isunlcok)
		{
			SetUnLock();
		}
		else
		{
			SetLock();
		}
	}
	
	public void SetLock()
	{
		islock=true;
		lockimage.gameObject.SetActive (true);
		star.transform.localScale = Vector3.zero;
		levelText.text=string.Empty+level;
		levelText2.text=string.Empty+level;
	}
	
	public void SetUnLock()
	{
		islock=false;
		lockimage.gameObject.SetActive (false);
		star.transform.localScale = Vector3.one;
		levelText.text=string.Empty+level;
		levelText2.text=string.Empty+level;
		// With starCount 2 and three star images, images 0 and 1 are enabled and image 2 is
		// hidden.
		for(int i=0;i<stars.Length;i++)
		{
			if(i<starCount)
			{
				stars[i].enabled=true;
			}
			else
			{
				stars[i].enabled=false;
			}
		}
	}
	
	public void OnClick()
	{
		DarkTonic.MasterAudio.MasterAudio.PlaySound("Menu_Click01");

		if(!islock)
		{
			Main.Sington().GetUserData().nowlevel=level;
			Loading.LoadScene("ingame");
		}
	}
}
