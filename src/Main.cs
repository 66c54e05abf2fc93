/*
 * Gives game-wide access to the saved data: Sington creates one persistent Main on first use, and
 * AddComponent runs its Awake at once, so the data manager is initialized before Sington returns.
 * Level and user records are looked up by key in the data dictionary, and the user record is
 * cached. Update opens an exit prompt on Escape, and a static helper plays a named sound and
 * returns its audio source.
 */
using UnityEngine;
using DarkTonic.MasterAudio;
using GameDataEditor;
using System.Collections.Generic;

public class Main : MonoBehaviour {
	public int nowLevel=1;
	public int nowCoins = 0;
	public bool isfirstgame=true;
	static Main mainSington;
	GDEUserDataData data;
	void Awake(){
		GDEDataManager.Init("gde_data");
	}

	public  Dictionary<string,object> GetGameDate(){
		return GDEDataManager.DataDictionary;
	}
	public List<string> GetKeysBySchema(string schemaName)
	{
		List<string> keys;
		GDEDataManager.GetAllDataKeysBySchema (schemaName, out keys);
		return keys;
	}
	public GDELevelDataData GetNowLevelData(int levelIndex)
	{
		GDELevelDataData levelData;
		// Keys are "level" plus the index, e.g. 3 gives "level3"; levelData stays null when the key
		// is absent.
		GetGameDate().TryGetCustom<string,object,GDELevelDataData>("level"+levelIndex,out levelData);
		return levelData;
	}
	public GDEUserDataData GetUserData(){
		// The user record is fetched again when nothing is cached yet or the cached record has an
		// empty key.
		if(data==null||string.IsNullOrEmpty(data.Key))
		{
			GetGameDate().TryGetCustom<string,object,GDEUserDataData>("UserData",out data);
		}
		return data;
	}
	// Update is called once per frame
	void Update () {
		if(Input.GetKeyDown(KeyCode.Escape)){
			if(Application.loadedLevelName == "Loading"||Application.loadedLevelName == "ingame")
			{
				return;
			}
			// Checking for an object named ExitGame stops repeated Escape presses from opening a
			// second prompt; the clone is renamed because Instantiate appends "(Clone)" to its
			// name.
			if(GameObject.Find("ExitGame") == null)
			{
				GameObject exitGame = Instantiate(Resources.Load("ExitGame")) as GameObject;
				exitGame.name = "ExitGame";
			}
		}
	}
	public static Main Sington(){
		if(mainSington==null)
		{
			GameObject gobj=new GameObject();
			gobj.name="Main";
			DontDestroyOnLoad(gobj);
			mainSington=gobj.AddComponent<Main>();
			return mainSington;
		}
		else
		{
			return mainSington;
		}
	}
	public static AudioSource PlaySoundEffect(string soundName)
	{
		AudioSource audioSource=null;
		if(!string.IsNullOrEmpty(soundName))
		{
			PlaySoundResult result = MasterAudio.PlaySound(soundName);
			if(result != null && result.ActingVariation != null) 
			{
				audioSource=result.ActingVariation.GetComponent<AudioSource>();
			}
			else
			{
				audioSource=null;
			}
		}
		else
		{
			audioSource=null;
		}
		return audioSource;
	}
}
