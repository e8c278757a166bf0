/*
 * Drives the main menu: a timed intro, the button panel animations, the match tips panel and a
 * popup image fetched from a server. Start begins the intro and a player request, then reads
 * firstIn and time_ on the singleton instance to decide whether to show the tips. On first entry
 * it shows them, records the time and downloads the popup images; on later entries it shows them
 * once 20 minutes have passed. Update fills the popup's progress bar and makes the close button
 * interactable after three seconds. The Q, W and E keys replay BtnMenu_Masuk, BtnMenu_Pilih and
 * BtnMenu_Back.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System.IO;
using System;
using SimpleJSON;

public class MenuManager : MonoBehaviour {
    public GameObject img_BgMenu;
    public GameObject img_BgHeader;

    public GameObject Panel_Stamina;
    public GameObject Panel_Coin;
    public GameObject Panel_Mainmenu;
    public GameObject Panel_Message;
    public GameObject Panel_Quit;

    public GameObject Panel_BtnMenu;
    public GameObject Panel_Info;
	public GameObject Panel_InfoDetail;
    public GameObject Panel_MyTeam;
    public GameObject Panel_Shop;
    public GameObject Panel_MyCollections;
    public GameObject Panel_Training;
    public GameObject Panel_Match;
    public GameObject Panel_Howto;

    public GameObject Img_textMyTeam;
    public GameObject Img_textShop;
    public GameObject Img_textMyCollections;
    public GameObject Img_textTraining;
    public GameObject Img_textMatch;

    public GameObject panelTipsMatch;

    public GameObject panelPopUpiklan;
    public UnityEngine.UI.Image PopUpImage;
    public Sprite[] _PopUpiklan;
    public bool IklanShow;
    /// <summary>
    /// Seconds the popup has been open; it drives Loading.fillAmount and the close button.
    /// </summary>
    public float timeriklan;

    public UnityEngine.UI.Button CloseIklan;

    public UnityEngine.UI.Image Loading;
    
    void Start () {
        timeriklan = 0;
        IklanShow = false;
        CloseIklan.interactable = false;

        StartCoroutine ("MulaiMenu");
		StartCoroutine (getplayerreq ());

		DramelioSystemSingleton.Instance.GetDataPlayerPosition ();

        if(!DramelioSystemSingleton.Instance.firstIn)
        {
            OpenTips();
            DramelioSystemSingleton.Instance.firstIn = true;
            DramelioSystemSingleton.Instance.time_ = System.DateTime.Now;
            StartCoroutine(DownloadPopUpIklan());
        }
        else
        {
            // time_ minus now is negative as time moves forward, so negating it gives elapsed
            // minutes. A stamp from 25 minutes ago gives -25 times -1, which is 25, so the tips
            // open.
            if((DramelioSystemSingleton.Instance.time_ - System.DateTime.Now).TotalMinutes*-1 >= 20)
            {
                OpenTips();
            }            
        }
        
	}
    IEnumerator DownloadPopUpIklan()
    {
        WWW www = new WWW("http://game-api.example/app/get_iklan/get");
        yield return www;
        if (www.error != null)
        {
            Debug.Log("error connection");
        }
        else
        {
            // The reply is read as an array whose entries each carry a pic URL.
            var N = JSON.Parse(www.text);
            
            // Sized from the reply; a failed image download leaves a null slot, dropped after the
            // loop.
            _PopUpiklan = new Sprite[N.Count];

            for (int i=0;i<N.Count;i++)
            {
                string url_image = N[i]["pic"];
                // The cache file name is the text after the URL's last slash, so two URLs ending
                // in the same name share one cached file.
                string filename = TrimString(url_image);
                print(url_image);
                Sprite sp = null;
                // An image already on disk is loaded from there; otherwise it is downloaded, saved
                // as PNG under that name and then used.
                if(!System.IO.File.Exists(Application.persistentDataPath + "/" + filename))
                {
                    WWW _www = new WWW(url_image);
                    yield return _www;
                    if(_www.error != null)
                    {
                        Debug.Log("error connection");
                    }
                    else
                    {
                        Texture2D tex= _www.texture;
                        
                        byte[] bytes = tex.EncodeToPNG();

                        print(filename);
                        File.WriteAllBytes(Application.persistentDataPath + "/" + filename, bytes);
                        sp = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
                        _PopUpiklan[i] = sp;

                    }
                }
                else
                {
                    byte[] byteArray = File.ReadAllBytes(Application.persistentDataPath + "/" + filename);
                    // LoadImage resizes this 8 by 8 texture to the stored image's size.
                    Texture2D texture = new Texture2D(8, 8);
                    texture.LoadImage(byteArray);
                    sp = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
                    _PopUpiklan[i] = sp;
                }                
                
            }
            
            // Only the images that loaded are left to choose from; none left shows no popup.
            _PopUpiklan = Array.FindAll(_PopUpiklan, s => s != null);
            if(_PopUpiklan.Length>0)
            {
                Loading.fillAmount = 0;
                panelPopUpiklan.SetActive(true);
                IklanShow = true;
                timeriklan = 0;
                // The integer overload of Random.Range excludes its upper bound, so with 3 sprites
                // the index is 0, 1 or 2.
                PopUpImage.sprite = _PopUpiklan[UnityEngine.Random.Range(0, _PopUpiklan.Length)];
            }
        }
    }
    /// <summary>
    /// Returns the text after the last slash. For "a/b/pic.png", the reversed string is
    /// "gnp.cip/b/a", the first slash is at index 7, Remove(7) leaves "gnp.cip", and reversing that
    /// gives "pic.png".
    /// </summary>
    private string TrimString(string s)
    {
        string revertedS = ReverseString(s);

        if (s == null) { return null; }

        int indexFirstSlash = revertedS.IndexOf('/');
        string backSlashsubstring = revertedS.Remove(indexFirstSlash);

        string finalSubstring = ReverseString(backSlashsubstring);

        return finalSubstring;
    }   

    private string ReverseString(string s)
    {
        if (s == null) { return null; }

        char[] charArray = s.ToCharArray();
        Array.Reverse(charArray);
        return new string(charArray);
    }

	public void gotolinkShop() {
		Application.OpenURL ("http://www.game-site.example/shop");
	}

	/// <summary>
	/// Runs every frame, so the key checks can replay the menu animations at any moment.
	/// </summary>
	void Update () {
        if(Input.GetKeyDown(KeyCode.Q)){
			StartCoroutine ("BtnMenu_Masuk");
		}
		if(Input.GetKeyDown(KeyCode.W)){
			StartCoroutine ("BtnMenu_Pilih");
		}
		if(Input.GetKeyDown(KeyCode.E)){
			StartCoroutine ("BtnMenu_Back");
		}
        if(IklanShow)
        {
            // The bar fills over three seconds; at 1.5 s it is at 0.5.
            Loading.fillAmount = timeriklan / 3;
            CloseIklan.interactable = false;
            timeriklan += Time.deltaTime;
        }

        // This check sits outside the IklanShow block, so once the timer passes three seconds the
        // button stays interactable until timeriklan is reset.
        if(timeriklan > 3)
        {
            IklanShow = false;
            CloseIklan.interactable = true;
        }
	}

    /// <summary>
    /// The close button only becomes interactable when the three-second countdown in Update ends.
    /// </summary>
    public void ClosePanelIklan()
    {
        panelPopUpiklan.SetActive(false);
    }

	/// <summary>
	/// Hiding scales y to 0 while keeping x and z at 1, which folds the panel vertically.
	/// </summary>
	public void tampilInfoDetail(bool show) {
		if (show) {
			LeanTween.scale (Panel_InfoDetail, new Vector3 (1, 1, 1), .3f).setEase (LeanTweenType.easeOutBack);
		} else {
			LeanTween.scale (Panel_InfoDetail, new Vector3 (1, 0, 1), .3f).setEase (LeanTweenType.easeOutQuint);
		}
	}

	/// <summary>
	/// After 0.2 s the background fades in over 1 s, then the header fades in over 0.5 s. The waits
	/// let each fade finish before the header panels switch on and the buttons come in.
	/// </summary>
	IEnumerator MulaiMenu (){
		yield return new WaitForSeconds (0.2f);
		LeanTween.alpha(img_BgMenu.GetComponent<RectTransform>(), 1,1f);
		yield return new WaitForSeconds (1f);
		LeanTween.alpha(img_BgHeader.GetComponent<RectTransform>(), 1,.5f);

		yield return new WaitForSeconds (.5f);
		Panel_Stamina.SetActive(true);
		Panel_Coin.SetActive(true);
		Panel_Mainmenu.SetActive(true);
		Panel_Message.SetActive(true);
		Panel_Quit.SetActive(true);

		StartCoroutine ("BtnMenu_Masuk");
	}
	/// <summary>
	/// Returns the button panel to full scale, fades Panel_Info to 0.6 alpha and the other button
	/// panels to 0.8, and sets Panel_Howto's CanvasGroup fully opaque at once. It then slides the
	/// labels in.
	/// </summary>
	IEnumerator BtnMenu_Masuk (){
		yield return new WaitForSeconds (0.1f);

		LeanTween.scale(Panel_BtnMenu, new Vector3 (1,1,1),.2f);
		LeanTween.alpha(Panel_Info.GetComponent<RectTransform>(), .6f,.2f).setEase(LeanTweenType.easeInBack);
		LeanTween.alpha(Panel_MyTeam.GetComponent<RectTransform>(), .8f,.2f).setEase(LeanTweenType.easeInBack);
		LeanTween.alpha(Panel_Shop.GetComponent<RectTransform>(), .8f,.2f).setEase(LeanTweenType.easeInBack);
		LeanTween.alpha(Panel_MyCollections.GetComponent<RectTransform>(), .8f,.2f).setEase(LeanTweenType.easeInBack);
		LeanTween.alpha(Panel_Training.GetComponent<RectTransform>(), .8f,.2f).setEase(LeanTweenType.easeInBack);
		LeanTween.alpha(Panel_Match.GetComponent<RectTransform>(), .8f,.2f).setEase(LeanTweenType.easeInBack);
		Panel_Howto.GetComponent<CanvasGroup> ().alpha = 1;

		StartCoroutine ("BtnMenu_Text_Masuk");
	}

	/// <summary>
	/// Slides the labels out, then after 0.5 s shrinks the button panel to 0.7 and fades the button
	/// panels to transparent.
	/// </summary>
	IEnumerator BtnMenu_Pilih (){
		StartCoroutine ("BtnMenu_Text_Keluar");
		yield return new WaitForSeconds (0.5f);
		LeanTween.scale(Panel_BtnMenu, new Vector3 (0.7f,0.7f,0.7f),.2f).setEase(LeanTweenType.easeOutBack);
		LeanTween.alpha(Panel_Info.GetComponent<RectTransform>(), .0f,.2f).setEase(LeanTweenType.easeOutBack);
		LeanTween.alpha(Panel_MyTeam.GetComponent<RectTransform>(), .0f,.2f).setEase(LeanTweenType.easeOutBack);
		LeanTween.alpha(Panel_Shop.GetComponent<RectTransform>(), .0f,.2f).setEase(LeanTweenType.easeOutBack);
		LeanTween.alpha(Panel_MyCollections.GetComponent<RectTransform>(), .0f,.2f).setEase(LeanTweenType.easeOutBack);
		LeanTween.alpha(Panel_Training.GetComponent<RectTransform>(), .0f,.2f).setEase(LeanTweenType.easeOutBack);
		LeanTween.alpha(Panel_Match.GetComponent<RectTransform>(), .0f,.2f).setEase(LeanTweenType.easeOutBack);

	}

	/// <summary>
	/// Works like BtnMenu_Pilih, except the button panel grows to 1.3.
	/// </summary>
	IEnumerator BtnMenu_Back (){
		StartCoroutine ("BtnMenu_Text_Keluar");
		yield return new WaitForSeconds (0.5f);
		LeanTween.scale(Panel_BtnMenu, new Vector3 (1.3f,1.3f,1.3f),.2f).setEase(LeanTweenType.easeOutBack);
		LeanTween.alpha(Panel_Info.GetComponent<RectTransform>(), .0f,.2f).setEase(LeanTweenType.easeOutBack);
		LeanTween.alpha(Panel_MyTeam.GetComponent<RectTransform>(), .0f,.2f).setEase(LeanTweenType.easeOutBack);
		LeanTween.alpha(Panel_Shop.GetComponent<RectTransform>(), .0f,.2f).setEase(LeanTweenType.easeOutBack);
		LeanTween.alpha(Panel_MyCollections.GetComponent<RectTransform>(), .0f,.2f).setEase(LeanTweenType.easeOutBack);
		LeanTween.alpha(Panel_Training.GetComponent<RectTransform>(), .0f,.2f).setEase(LeanTweenType.easeOutBack);
		LeanTween.alpha(Panel_Match.GetComponent<RectTransform>(), .0f,.2f).setEase(LeanTweenType.easeOutBack);

	}

	/// <summary>
	/// The labels move to x 1, except MyCollections, which moves to x 0.
	/// </summary>
	IEnumerator BtnMenu_Text_Masuk (){
		yield return new WaitForSeconds (0.1f);
		LeanTween.moveX(Img_textMyTeam.GetComponent<RectTransform>(), 1,0.4f).setEase(LeanTweenType.easeInBack);
		LeanTween.moveX(Img_textShop.GetComponent<RectTransform>(), 1,0.4f).setEase(LeanTweenType.easeInBack);
		LeanTween.moveX(Img_textMyCollections.GetComponent<RectTransform>(), 0,0.4f).setEase(LeanTweenType.easeInBack);
		LeanTween.moveX(Img_textTraining.GetComponent<RectTransform>(), 1,0.4f).setEase(LeanTweenType.easeInBack);
		LeanTween.moveX(Img_textMatch.GetComponent<RectTransform>(), 1,0.4f).setEase(LeanTweenType.easeInBack);
	}
	/// <summary>
	/// Every label moves to x -385.
	/// </summary>
	IEnumerator BtnMenu_Text_Keluar (){
		yield return new WaitForSeconds (0.1f);
		LeanTween.moveX(Img_textMyTeam.GetComponent<RectTransform>(), -385,0.4f).setEase(LeanTweenType.easeOutBack);
		LeanTween.moveX(Img_textShop.GetComponent<RectTransform>(), -385,0.4f).setEase(LeanTweenType.easeOutBack);
		LeanTween.moveX(Img_textMyCollections.GetComponent<RectTransform>(), -385,0.4f).setEase(LeanTweenType.easeOutBack);
		LeanTween.moveX(Img_textTraining.GetComponent<RectTransform>(), -385,0.4f).setEase(LeanTweenType.easeOutBack);
		LeanTween.moveX(Img_textMatch.GetComponent<RectTransform>(), -385,0.4f).setEase(LeanTweenType.easeOutBack);

	}

	IEnumerator getplayerreq () {
		string url = "http://game-api.example/app/Post_training/get_player";
		WWWForm form = new WWWForm();
		form.AddField("id_user", PlayerPrefs.GetString("id_user"));

		WWW www = new WWW(url, form);

		yield return www;
	}

	public void closeTips(){
		StartCoroutine(delayloadScene());
	}
	/// <summary>
	/// Folds the tips panel vertically over 0.5 s.
	/// </summary>
	IEnumerator delayloadScene (){
		LeanTween.scale(panelTipsMatch.GetComponent<RectTransform>(),new Vector3(1,0,1),.5f).setEase(LeanTweenType.easeOutBack);
		yield return new WaitForSeconds(.6f);
	}

	/// <summary>
	/// Opens the tips panel to full scale over 0.5 s.
	/// </summary>
	void OpenTips () {
        LeanTween.scale(panelTipsMatch.GetComponent<RectTransform>(),new Vector3(1,1,1),.5f).setEase(LeanTweenType.easeOutBack);
	}
}
