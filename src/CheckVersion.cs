/*
 * Gates entry to the app on a version check: Start shows the loading overlay and runs
 * _CheckVersion, which waits half a second, fetches the server's version record and hides the
 * overlay. The coroutine then shows the no-internet panel on a request error, shows the update
 * panel when versions differ, or loads the registration scene when they match. ClickRetry reruns
 * the same coroutine, and ClickUpdate opens the store page.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using SimpleJSON;
using System.Collections;

public class CheckVersion : MonoBehaviour
{
    public Text mVersion;
    public GameObject UIUpdate;
    public GameObject noInternet;
    public GameObject Loading;
    public string UrlCheckVersion;

    void Start () 
    {
        UrlCheckVersion = Dramelio.ConstVariable.UrlGetDataCheckVersionAndroid;
        Loading.SetActive(true);
        StartCoroutine(_CheckVersion());
	}
	
	IEnumerator _CheckVersion()
    {
        yield return new WaitForSeconds(0.5f);
        WWW JsonCheck = new WWW(UrlCheckVersion);
        yield return JsonCheck;
        Loading.SetActive(false);
        if(JsonCheck.error == null)
        {
            noInternet.SetActive(false);
            var N = JSONNode.Parse(JsonCheck.text);
            string kode = N["pesan"];
            Debug.Log(kode);
            // The reply's "pesan" field must be exactly "sukses"; any other value only logs, so no
            // scene load follows.
            if(kode == "sukses")
            {
                string localversion = Application.version;
                string serverversion = N["version"]["code"];

                mVersion.text = localversion;
                Debug.Log(localversion + " | " + serverversion);

                // A plain string comparison, so any difference counts: local "1.0" against server
                // "1.1" shows the update panel, and so would "1.1" against "1.0".
                if(localversion != serverversion)
                {
                    UIUpdate.SetActive(true);
                }
                else
                {
                    UIUpdate.SetActive(false);
                    SceneManager.LoadScene("1.Registration");
                }
            }
            else
            {
                Debug.Log("pesan error lain");
            }
        }
        else
        {
            noInternet.SetActive(true);
        }
    }

    public void ClickUpdate()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.dramelio");
    }

    public void ClickRetry()
    {
        // The coroutine waits half a second before requesting, so the overlay shown on the next
        // line is visible during the retry.
        noInternet.SetActive(false);
        StartCoroutine(_CheckVersion());
        Loading.SetActive(true);
    }
}
