/*
 * Runs the registration screen. It checks the app version, restores a saved account file, and
 * skips to the main menu when an earlier login is flagged. Users either fill in name, email and
 * password and register or log in through form posts, or sign in with Google Play Games. In that
 * case LateUpdate notices the authenticated user and posts their profile to a second register
 * endpoint. Every successful path stores the returned id under "id_user" and ends in
 * AsynchronousLoad, which sets "isLogin" just before the main menu activates.
 */
using System;
using System.Collections;
using System.IO;
using System.Net.Mail;
using SimpleJSON;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using GooglePlayGames;

public class RegisterManager : MonoBehaviour
{
    public GameObject PanelPopup;
    public Text TitlePopup, messagePopUp;

    /// <summary>
    /// Gates LateUpdate. It is true while Authenticate is pending and after the Play Games post has
    /// started, so that post goes out once per sign-in.
    /// </summary>
    private bool mWaitingForAuth;
    public Text mStatusText;
    [Space(10)]
    public Text mVersion;
    public Image imgTex;
    private Texture2D tex;

    public GameObject LoadingBall, UIUpdate;

    [Space(10)]
    string Name;
    [Space(10)]
    string Email;
    [Space(10)]
    string Pass;
    [Space(10)]
    string cPass;
    string IDuser;
    /// <summary>
    /// True only when the latest password and confirm texts are equal; Submit refuses to register
    /// otherwise.
    /// </summary>
    bool bCpass;

    public string UrlCheckVersion;
    public string URLJsonRegis = "https://game-server.example/api/Post_register/post";
    public string URLJsonRegis2 = "https://game-server.example/api/post_register_mail/post";
    public string URLLogin = "https://game-server.example/api/Login/post";

    IEnumerator Start()
    {  
        // The version URL is assigned here, so it replaces any Inspector value before CheckVersion
        // reads it.
        UrlCheckVersion = "http://game-server.example/api/get_version/android";
        StartCoroutine(CheckVersion());


        GooglePlayGames.PlayGamesPlatform.Activate();

        // Signing out any existing Play Games session keeps LateUpdate from posting a profile
        // before the user asks to sign in.
        if (Social.localUser.authenticated)
        {
            ((GooglePlayGames.PlayGamesPlatform)Social.Active).SignOut();
        }

        // Load errors are caught and shown in the status text, so a corrupt account file does not
        // stop the auto-login check below.
        if (File.Exists(Application.persistentDataPath + "/account/" + "UA.smpn"))
        {
            try
            {
                Saveload.Load("UA.smpn");
                print("Username=" + Saveload.DataUserAccount.Username + "- Email=" + Saveload.DataUserAccount.Email);
            }
            catch (Exception ex)
            {
                Debug.Log("Data save Error = " + ex);
                mStatusText.text = "Data save Error = " + ex;
            }
        }           
        // After a one-second pause, an "isLogin" flag set by an earlier AsynchronousLoad sends the
        // user straight to the main menu.
        yield return new WaitForSeconds(1);
        if (PlayerPrefs.GetInt("isLogin") == 1)
        {
            StartCoroutine(AsynchronousLoad("2.MainMenu"));
        }       
    }
        

    void LateUpdate()
    {
        if (mWaitingForAuth)
        {
            return;
        }

        // A null email leaves the flag clear, so this check repeats on the next frame until an
        // address is returned.
        if (Social.localUser.authenticated)
        {
            Email = GooglePlayGames.PlayGamesPlatform.Instance.GetUserEmail();
            if (Email == null)
            {
                return;
            }
            mWaitingForAuth = true;
            StartCoroutine(sendGplayJson((bool isConnected)=> 
            {
                if (!isConnected)
                {
                    mStatusText.text = "Please check your connection";                   
                }
				return;
			})); 
        }
    }

    //-------------------------------------------------------------
    //********************* Tombol Login Google *******************
    //-------------------------------------------------------------
    public void SignGoogle(GameObject parentGO)
    {

        // Pressing the button while signed in signs out instead of authenticating. On success the
        // Play Games user name is used as both name and password, and the flag is cleared so
        // LateUpdate starts the profile post on a later frame.
        if (!Social.localUser.authenticated)
        {

            // starting the authentication process.
            // "success" will be true if the user logged in.
            mWaitingForAuth = true;
            mStatusText.text = "Authenticating...";
			Social.localUser.Authenticate((bool success) =>
			{

				mWaitingForAuth = false;
				if (success)
				{
					Name = Social.localUser.userName;
					Email = GooglePlayGames.PlayGamesPlatform.Instance.GetUserEmail();
					Pass = Social.localUser.userName;
					parentGO.SetActive(false);
					return;
				}
				else
				{
					mStatusText.text = "Authentication failed.";
					return;
				}
			});
        }
        else
        {
            mStatusText.text = "Signing out.";
            ((GooglePlayGames.PlayGamesPlatform)Social.Active).SignOut();
        }
    }
    //-------------------------------------------------------------
    //********************* Tombol Submit *************************
    //-------------------------------------------------------------
    public void Submit(GameObject go)
    {
        // Checks run in this order: email format, password match, empty password, empty name. The
        // registration is sent only when all of them pass. The checks after the match block run in
        // every case and overwrite the status, so with mismatched passwords and an empty name the
        // text ends as "Please insert Username".
        if (!IsValidEmail(Email))
        {
            mStatusText.text = "Please complete Email Address";
        }
        else
        {

            if (bCpass)
            {
                if (String.IsNullOrEmpty(Pass))
                {
                    mStatusText.text = "Password can't Empty";
                }
                else if (String.IsNullOrEmpty(Name))
                {
                    mStatusText.text = "Please insert Username";
                }
                else
                {
                    // The callback opens the passed object on success and the popup on any
                    // failure, including server rejections whose text sendJson has already put
                    // into the popup.
                    StartCoroutine(sendJson((bool isConnected) =>
                    {                 
                        if (isConnected)
                        {
                            go.SetActive(true);
                        }else
                        {
                            PanelPopup.SetActive(true);                          
                        }
                        return;
                    }));     
                }
            }
            else
            {
                mStatusText.text = "Password not match";
            }

            if (String.IsNullOrEmpty(Pass))
            {
                mStatusText.text = "Password can't Empty";
            }
            if (String.IsNullOrEmpty(Name))
            {
                mStatusText.text = "Please insert Username";
            }
        }
    }

#region VALIDASI EMAIL

    private bool IsValidEmail(string strIn)
    {
        if (String.IsNullOrEmpty(strIn))
            return false;

        return System.Text.RegularExpressions.Regex.IsMatch(strIn, @"^([\w-\.]+)@((\[[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\.)|(([\w-]+\.)+))([a-zA-Z]{2,4}|[0-9]{1,3})(\]?)$");
    }

#endregion
    //-------------------------------------------------------------
    //********************* Tombol LOGIN *************************
    //-------------------------------------------------------------
    public void Login()
    {
        // Login needs only name and password; the email is not checked here.
        if ((String.IsNullOrEmpty(Name)) || (String.IsNullOrEmpty(Pass)))
        {
            mStatusText.text = "Please complete field.";
        }
        else
        {
            mStatusText.text = "Data Send";
            StartCoroutine(LoginDramelio((bool isConnected) => {
                if (!isConnected)
                {
                    mStatusText.text = "Please check your connection";
                }
                return;
            }));
        }
    }

    #region input
    public void GetName(InputField nm)
    {
        Name = nm.text;
    }
    public void GetEmail(InputField em)
    {
        Email = em.text;
    }
    public void GetPass(InputField ps)
    {
        // Both password handlers recompute the match flag from whichever field changed last, so
        // typing "abc" in both fields, in either order, gives true. Until the confirm field is
        // edited, cPass is null and the flag stays false.
        if (ps.text != cPass)
        {
            bCpass = false;
        }
        else
        {
            bCpass = true;
        }
        Pass = ps.text;
    }
    public void GetConfirmPassword(InputField cps)
    {
        cPass = cps.text;
        if (cps.text != Pass)
        {
            bCpass = false;
        }
        else
        {
            bCpass = true;
        }
    }

    #endregion


    /// <summary>
    /// Posts the form registration. On a network error it reloads the saved account file, which
    /// restores DataUserAccount, and reports false. On a reply, "kode" "0" shows the server message
    /// with the first two name suggestions, "100" shows the message alone, and any other code
    /// counts as success.
    /// </summary>
    IEnumerator sendJson(Action<bool>action)
    {
        yield return new WaitForEndOfFrame();
        WWWForm form = new WWWForm();
        form.AddField("username", Name);
        form.AddField("email", Email);
        form.AddField("passwd", Pass);
        form.AddField("pic", string.Empty);
        WWW www = new WWW(URLJsonRegis, form);
        yield return www;
        if (!String.IsNullOrEmpty(www.error))
        {
            print("Error " + www.error);
            try
            {
                Saveload.Load("UA.smpn");
                print("Username=" + Saveload.DataUserAccount.Username + "- Email=" + Saveload.DataUserAccount.Email);
            }
            catch (Exception ex)
            {
                Debug.Log("Data save Error = " + ex);
            }
            action.Invoke(false);
        }
        else
        {
            //SUKSES

            var J = JSONNode.Parse(www.text);
            string kode = J["kode"];

            print("Finished GetJson " + www.text + " - " + J["id_user"]);
            if (kode == "0")
            {

                TitlePopup.text = "Register Failed";
                messagePopUp.text = J["pesan"] + "\n Suggestion name " + J["suggestion"][0]+","+ J["suggestion"][1];
                action.Invoke(false);
            }
            else if (kode == "100") { 
                TitlePopup.text = "Register Failed";
                messagePopUp.text = J["pesan"];
                action.Invoke(false);
            }
            else
            {

                // Success stores the server id in PlayerPrefs and writes the account file one
                // frame later; the picture field is set to the user name.
                IDuser = J["id_user"];
                Saveload.DataUserAccount.Username = Name;
                Saveload.DataUserAccount.Email = Email;
                Saveload.DataUserAccount.Password = Pass;
                Saveload.DataUserAccount.Picture = Name;
                Saveload.DataUserAccount.Version = 1;
                PlayerPrefs.SetString("id_user", IDuser);
                yield return new WaitForEndOfFrame();
                Saveload.Save("UA.smpn");
                action.Invoke(true);
            }

        }
    }

    IEnumerator sendGplayJson(Action<bool>action)
    {
        yield return new WaitForSeconds(1);
        yield return new WaitForEndOfFrame();
        WWWForm form = new WWWForm();
        // The Play Games user name is sent as both username and password, matching what SignGoogle
        // stores in Name and Pass.
        form.AddField("username", Social.localUser.userName);
        form.AddField("email", GooglePlayGames.PlayGamesPlatform.Instance.GetUserEmail());
        form.AddField("passwd", Social.localUser.userName);
        form.AddField("pic",GooglePlayGames.PlayGamesPlatform.Instance.GetUserImageUrl());
        WWW www = new WWW(URLJsonRegis2, form);
        yield return www;
        mStatusText.text  = Name+"|"+GooglePlayGames.PlayGamesPlatform.Instance.GetUserEmail()+"|"+ Pass;
        if (!String.IsNullOrEmpty(www.error))
        {
            print("Error " + www.error);
            try
            {
                Saveload.Load("UA.smpn");
                print("Username=" + Saveload.DataUserAccount.Username + "- Email=" + Saveload.DataUserAccount.Email);
            }
            catch (Exception ex)
            {
                Debug.Log("Data save Error = " + ex);
            }  
            action.Invoke(false);
        }
        else
        {
            var J = JSONNode.Parse(www.text);
            string kode = J["kode"];

            print("Finished GetJson " + www.text + " - " + J["id_user"]);
            // "kode" "0" is treated as a known account: the how-to flag and the id are stored and
            // the main menu loads directly. Any other code saves the account file from Name, Email
            // and Pass and then logs in through LoginDramelio.
            if (kode == "0")
            {
                IDuser = J["id_user"];
                bool Howto = J["how_to"].AsBool;
                if (Howto)
                {
                    PlayerPrefs.SetInt("HowToMenu", 1);
                }else
                {
                    PlayerPrefs.SetInt("HowToMenu", 0);
                }
                PlayerPrefs.SetString("id_user", IDuser);
                yield return new WaitForEndOfFrame();
                StartCoroutine(AsynchronousLoad("2.MainMenu"));
            }else
            {
                mStatusText.text = string.Empty;
                IDuser = J["id_user"];
                Saveload.DataUserAccount.Username = Name;
                Saveload.DataUserAccount.Email = Email;
                Saveload.DataUserAccount.Password = Pass;
                Saveload.DataUserAccount.Picture = Name;
                Saveload.DataUserAccount.Version = 1;
                PlayerPrefs.SetString("id_user", IDuser);
                yield return new WaitForFixedUpdate();
                Saveload.Save("UA.smpn");
                StartCoroutine(LoginDramelio((bool isConnected) =>{
                    if (!isConnected)
                    {
                        mStatusText.text = "Please check your connection";
                    }
                    return;
                }));
            }  
            // True is reported as soon as the reply parses, before the started LoginDramelio
            // coroutine has finished.
            action.Invoke(true);
        }
    }   
    IEnumerator AsynchronousLoad(string scene)
    {
        var async = SceneManager.LoadSceneAsync(scene);
        // With activation held back, Unity stops progress at 0.9 and isDone stays false. The loop
        // waits for that value, sets "isLogin", pauses one second and then lets the scene switch.
        async.allowSceneActivation = false;
        Debug.Log("Loading SCENE...");
        mStatusText.text = string.Empty;
        LoadingBall.SetActive(true);
        // The form child is found by path and hidden while the loading indicator shows, so the
        // path must match the hierarchy under this object.
        transform.FindChild("RegistrationMenu/Form").gameObject.SetActive(false);
        while (!async.isDone)
        {
            Debug.Log("Loading Progress : " + async.progress);
            if (async.progress == 0.9f)
            {
                PlayerPrefs.SetInt("isLogin",1);
                Debug.Log("Loading done - ACTIVATE SCENE");
                yield return new WaitForSeconds(1);
                async.allowSceneActivation = true;           
            }
            yield return 0;
        }
    }

    #region JSON LOGIN dengan DRAMELIO
    /// <summary>
    /// Posts name and password to the login URL. A network error reloads the saved account file and
    /// shows the error. "kode" "0" and "2" only set status text, and any other code stores the
    /// how-to flag and the id and loads the main menu. The callback gets true for every parsed
    /// reply, including rejected logins.
    /// </summary>
    IEnumerator LoginDramelio(Action<bool>action)
    {
        yield return new WaitForEndOfFrame(); 
        WWWForm form = new WWWForm();
        form.AddField("username", Name);
        form.AddField("passwd", Pass);
        WWW www = new WWW(URLLogin, form);
        yield return www;
        if (!String.IsNullOrEmpty(www.error))
        {
            print("Error " + www.error);
            mStatusText.text = www.error;
            try
            {
                Saveload.Load("UA.smpn");
                print("Username=" + Saveload.DataUserAccount.Username + "- Email=" + Saveload.DataUserAccount.Email);
            }
            catch (Exception ex)
            {
                Debug.Log("Data save Error = " + ex);
                mStatusText.text = "Data save Error = " + ex;
            }
            action.Invoke(false);
        }
        else
        {           
            var J = JSONNode.Parse(www.text);
            string kode = J["kode"];
            print("Finished GetJson " + kode +J["pesan"]);
            print(J);
            if (kode == "0")
            {
                mStatusText.text = "Wrong Username or Password";
            }
            else if (kode == "2")
            {
                mStatusText.text = "Please verify your Email";
            }
            else
            {
                IDuser = J["id_user"];

                bool Howto = J["how_to"].AsBool;
                print(Howto);
                if (Howto)
                {
                    
                    PlayerPrefs.SetInt("HowToMenu", 1);
                }
                else
                {
                    PlayerPrefs.SetInt("HowToMenu", 0);
                }
                PlayerPrefs.SetString("id_user", IDuser);
                yield return new WaitForEndOfFrame();
                StartCoroutine(AsynchronousLoad("2.MainMenu"));
            }
            action.Invoke(true);
        }
    }

    #endregion

    //Checking VERSION GAME
    IEnumerator CheckVersion()
    {
        yield return new WaitForSeconds(0.5f);

        WWW JsonCheck = new WWW(UrlCheckVersion);
        yield return JsonCheck;
        if (JsonCheck.error == null)
        {
            //parsing json
            JSONNode N = JSONNode.Parse(JsonCheck.text);
            string kode = N["pesan"];
            Debug.Log(kode);

            if (kode == "sukses")
            {
                string appversion = Application.version;
                string versi = N["version"]["code"];
               
                mVersion.text = appversion;

                Debug.Log(appversion + " | " + versi);

                // Versions are compared as plain strings, so any difference, older or newer, shows
                // the update prompt. For example, "1.2" against "1.3" shows it, and "1.3" against
                // "1.3" hides it.
                if (appversion != versi)
                {
                    UIUpdate.SetActive(true);
                    Debug.Log(appversion + " < " + versi);
                }else
                {
                    UIUpdate.SetActive(false);                
                }
            }
            else
            {
                Debug.Log("pesan error lain");
            }
        }
        else
        {
            Debug.Log("internet connection");
        }
    }
    /// <summary>
    /// Only opens the store page; it neither hides the prompt nor quits.
    /// </summary>
    public void UpdateApp()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=YOUR_APP_ID");
    }
}
