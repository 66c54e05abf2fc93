/*
 * Builds the scene selection list. Start fills one SceneButton per SceneData key, listens for
 * refresh notifications and announces FreashSceneChoose. OnBack and OnNext leave for the cover
 * scene or the garage scene.
 */
using UnityEngine;
using System.Collections.Generic;

public class SceneSelect : MonoBehaviour {
    
    public List<string> sceneKeys = new List<string>();
    public LevelListMaker sceneCreator;
    public List<SceneButton> sceneButtons = new List<SceneButton>();
    public SceneButton nowButton;

	void Start () {
        FreshSceneData();
        NotificationCenter.DefaultCenter.AddObserver(this, "FreashInfo");
        NotificationCenter.DefaultCenter.AddObserver(this, "FreshSceneData");
        NotificationCenter.DefaultCenter.PostNotification(this, "FreashSceneChoose");
    }

    void FreshSceneData()
    {
        // Keys and buttons are made only on the first pass; later calls just reload each button.
        // Index i is used for both lists, so there must be no more buttons than keys.
        if (sceneKeys.Count == 0)
        {
            sceneKeys = Main.Sington().GetKeysBySchema("SceneData");
            List<GameObject> buttons = sceneCreator.MakeList(sceneKeys.Count);
            for (int i = 0; i < buttons.Count; i++)
            {
                sceneButtons.Add(buttons[i].GetComponent<SceneButton>());
            }
        }
        for (int i = 0; i < sceneButtons.Count; i++)
        {
            sceneButtons[i].LoadData(sceneKeys[i]);
            sceneButtons[i].mapNumber = i;
        }
    }

    void FreashInfo(NotificationCenter.Notification note)
    {

    }

    public void Sake()
    {
        // nowButton must be set and must carry an UnlockAnimate.
        nowButton.GetComponent<UnlockAnimate>().shake();
    }

    public void OnBack()
    {
        ChangeScene.StartChange("Cover", 2f);
    }

    public void OnNext()
    {
        Loading.LoadScene("Garage","Loading");
    }

}
