/*
 * Runs a one-time main-menu tutorial: each press of the next button shows one tutorial panel and
 * raises its matching menu button. After the last button, a saved flag and a server post end the
 * tutorial.
 */
using SimpleJSON;
using System.Collections;
using UnityEngine;

public class HowToMainMenu : MonoBehaviour
{
    public GameObject[] MenuBT;
    public GameObject[] MenuTutorial;
    /// <summary>
    /// Starts at 1, so the first call shows panel 1 and raises button 1; element 0 is never chosen.
    /// </summary>
    int index = 1;

    void Awake()
    {
        // EndTutorial sets this flag, which keeps the tutorial hidden on later launches.
        if (PlayerPrefs.GetInt("HowToMenu") == 1)
        {
            gameObject.SetActive(false);
        }
    }

    public void NextTutorial(GameObject btNext)
    {
        for (int i = 0; i < MenuTutorial.Length; i++)
        {
            if (index == i)
            {
                MenuTutorial[i].SetActive(true);
            }
            else
            {
                MenuTutorial[i].SetActive(false);
            }
        }
        MenuBT[index].transform.SetAsLastSibling();

        if (index < MenuBT.Length)
        {
            index++;
        }

        // Example: with three buttons, the second call moves index from 2 to 3 and ends the
        // tutorial.
        if (index == MenuBT.Length)
        {
            btNext.SetActive(false);
            StartCoroutine(EndTutorial());
        }
    }

    IEnumerator EndTutorial()
    {
        PlayerPrefs.SetInt("HowToMenu", 1);
        WWWForm Form = new WWWForm();

        Form.AddField("id_user", PlayerPrefs.GetString("id_user"));

        WWW url = new WWW("http://service.example/api/post_howto/update", Form);
        print("http://service.example/api/post_howto/update");
        yield return url;
        if (url.error != null)
        {
            DramelioStaticFunction.MessageReport("No internet Connection", Dramelio.ETypeMessage.ERROR);
        }
        else
        {
            JSONNode N = JSONNode.Parse(url.text);
            DramelioStaticFunction.MessageReport(N.ToString(), Dramelio.ETypeMessage.LOG);
        }

        // The tutorial is hidden three seconds after the reply or error arrives.
        yield return new WaitForSeconds(3f);
        gameObject.SetActive(false);
    }
}
