/*
 * Fetches the current user's stamina and coin from a server and fills the header texts, and on
 * request fetches inbox messages and spawns one list item per message under a grid. Both requests
 * post the user id read in Start, wait briefly, then parse the JSON reply and go on only when its
 * "pesan" key equals "sukses". A network error opens the connection-error panel instead. The
 * header fetch runs by itself at Start, while inbox loading and clearing are driven from outside
 * through the public methods.
 */
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;
using UnityEngine.UI;

public class APIheader : MonoBehaviour {

    string id_user;
    public erorConnection errConnect; 
    [SerializeField] string URLDataUser;
    public string URLInbox;

    [Header("UI Header")]
    public Text TxtStamina;
    public Text TxtCoin;
    [Header("UI Inbox")]
    int inbxCount;
    public GameObject goNew;
    public Transform GridNews;

    void Start () {
        // Falls back to user id "1" when no id is stored in PlayerPrefs, so both requests always
        // carry some id.
        if(PlayerPrefs.HasKey("id_user")){
            id_user = PlayerPrefs.GetString("id_user");
        }else{    
            id_user = "1";
        }
        APIgetData();
    }

    #region API_PHP Header
    //API_PHP-Header
    public void APIgetData()
    {
        StartCoroutine(getDataUser());
    }

    IEnumerator getDataUser()
    {
        yield return new WaitForSeconds(0.5f);

        WWWForm Form = new WWWForm();
        Form.AddField("id_user", id_user);
        WWW savedata = new WWW(URLDataUser, Form);
        yield return savedata;
        if (savedata.error == null)
        {
            //parsing json
            JSONNode N = JSONNode.Parse(savedata.text);
            string pesan = N["pesan"];
            Debug.Log(pesan);

            if (pesan == "sukses")
            {
                string stamina = N["user"]["stamina"];
                string coin = N["user"]["coin"];

                // Values are shown as the raw strings from the reply; no number parsing happens
                // here.
                TxtStamina.text = stamina;
                TxtCoin.text = coin;

                yield return new WaitForSeconds(0.3f);
            }
            else
            {
                Debug.Log("pesan error lain");
            }
        }
        else
        {
            Debug.Log("internet connection");            
            errConnect.panelConnection(true);
        }
    }
    #endregion

    #region API_PHP INBOX
    //API_PHP-Inbox
    public void APIgetInbox()
    {
        StartCoroutine(getInboxs());
    }
    
    IEnumerator getInboxs()
    {
        yield return new WaitForSeconds(0.5f);

        WWWForm Form = new WWWForm();
        Form.AddField("id_user", id_user);
        WWW jSonInbox = new WWW(URLInbox, Form);
        yield return jSonInbox;
        if (jSonInbox.error == null)
        {
            //parsing json
            JSONNode N = JSONNode.Parse(jSonInbox.text);
            string kode = N["pesan"];
            Debug.Log(kode);

            if (kode == "sukses")
            {              
                // The size of the "message" array decides how many items are created, and an empty
                // array creates none. Items are appended, so calling APIgetInbox twice without
                // CloseAllInbox shows every message twice.
                inbxCount = N["message"].Count;

                for (int i = 0; i < inbxCount; i++)
                {
                    string title = N["message"][i]["title"];
                    string teksAll = N["message"][i]["teks"];
                    string urlImg = N["message"][i]["url"];
                    
                    SetInboxNews(title, teksAll, urlImg);
                    Debug.Log(title+" | "+ teksAll);
                }
               
               
            }else{
                Debug.Log("pesan error lain");
            }
        }else{
            Debug.Log("internet connection");
            errConnect.panelConnection(true);
        }
    }

    void SetInboxNews(string judul,string info, string urlNews)
    {
        
        // After parenting, the item is reset to unit scale and zero local position, because
        // SetParent keeps the world transform and the grid's scale would otherwise carry over.
        GameObject newItemNews = Instantiate(goNew, Vector3.zero, Quaternion.identity) as GameObject;
        newItemNews.transform.SetParent(GridNews.transform);
        newItemNews.GetComponent<ItemNews>().Judul = judul;
        newItemNews.GetComponent<ItemNews>().Info = info;
        newItemNews.GetComponent<ItemNews>().URLimg = urlNews;
 
        newItemNews.transform.localScale = Vector3.one;
        newItemNews.transform.localPosition = Vector3.zero;
    }

    public void CloseAllInbox()
    {
        // Destroy is deferred to the end of the frame, so childCount and GetChild(i) stay stable
        // while the loop runs.
        int jum = GridNews.transform.childCount;
        for (int i = 0; i < jum; i++)
        {
            Destroy(GridNews.transform.GetChild(i).gameObject);
        }
    }

    #endregion
}
