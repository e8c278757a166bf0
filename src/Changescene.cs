/*
 * Handles scene switching. It remembers the scene it was loaded in, sends the Android back button
 * to the scene stored under "lastscene", and loads requested scenes while recording the current
 * one as the next back target. It also logs the player out by signing out of Play Games, wiping
 * all PlayerPrefs and returning to registration.
 */
using UnityEngine;
using System.Collections;

public class Changescene : MonoBehaviour {

    public GameObject LoadingScene;
    public GameObject uiExit;

    private AsyncOperation async;
    string lastScene, thisScene;
    void Start()
    {
        lastScene  = PlayerPrefs.GetString("lastscene");
        thisScene   = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
        print(lastScene + " Masuk Scene:" + thisScene);
    }      
    void Update()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                // LoadScene takes effect on the next frame, so the name check below still sees the
                // current scene; from "2.MainMenu" the back key quits.
                UnityEngine.SceneManagement.SceneManager.LoadScene(lastScene);
               
                if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "2.MainMenu")
                {
                    Application.Quit();
                }
            }
        }      
    }
              
    #region  //FUNGSI PINDAH :SCENE
    public void PindahScene(string name)
    {
        StartCoroutine(LoadScene(name));    
    }
    public IEnumerator LoadScene(string nameScene){
        Debug.Log("Loading Pindah SCENE"+nameScene);
        yield return new WaitForFixedUpdate();    

        // Requesting "1.Registration" only shows the exit UI instead of loading. "11.MyTeam" also
        // sets the "firstMatch" flag before loading.
        if(nameScene =="1.Registration"){
             uiExit.SetActive(true);
        }else if(nameScene == "11.MyTeam")
        {
            PlayerPrefs.SetInt("firstMatch",1);
            if (LoadingScene != null)
            {
                LoadingScene.SetActive(true);
            }
            UnityEngine.SceneManagement.SceneManager.LoadScene(nameScene);
            PlayerPrefs.SetString("lastscene",thisScene);
        }else{
            if (LoadingScene != null)
            {
                LoadingScene.SetActive(true);
            }
            UnityEngine.SceneManagement.SceneManager.LoadScene(nameScene);
            PlayerPrefs.SetString("lastscene",thisScene);
        }
    }           
    #endregion

    #region LOG OUT ACCOUNT
    public void LogOutGame(){
        if (Social.localUser.authenticated)
        {
            ((GooglePlayGames.PlayGamesPlatform)Social.Active).SignOut();
        }
        // DeleteAll clears "id_user", "isLogin" and "lastscene", so the registration screen will
        // not skip ahead to the main menu.
        PlayerPrefs.DeleteAll();
        UnityEngine.SceneManagement.SceneManager.LoadScene("1.Registration");
        DramelioSystemSingleton.Instance.SaveBuildingMap = true;
    }
    #endregion

}
