/*
 * Runs on the loading scene: Awake sets up hints and shows the current one when
 * Globals.showHintOnLoading is set. Start then loads Globals.sceneToBeLoaded, or "mainScene" when
 * it is empty, first resetting the pools on "Main Manager" when the target is the game or menu
 * scene.
 */
using UnityEngine;

public class SceneLoader : MonoBehaviour {
    void Awake()
    {
        Globals.hintManager.InitializeHints();

        if (Globals.showHintOnLoading)
        {
            Globals.hintManager.ActivateCurrentHint();
        }
    }

	// Use this for initialization
	void Start () 
    {
        if (Globals.sceneToBeLoaded != string.Empty)
        {
            if (Globals.sceneToBeLoaded == "gameScene" || Globals.sceneToBeLoaded == "menuScene")
            {
                MainManager mainManager = GameObject.Find("Main Manager").GetComponent(typeof(MainManager)) as MainManager;
                mainManager.ResetPools();
            }
            Application.LoadLevel(Globals.sceneToBeLoaded);
        }
        else
        {
            Application.LoadLevel("mainScene");
        }
    }
}
