/*
 * Lets the player step through five team formations, each a GameObject in players, showing one at
 * a time, labelling its eleven positions and saving the choice to PlayerPrefs under "formation" as
 * a code from "1" to "5". On Start the saved code is read, the matching object is activated and i
 * is set to its index. Position labels are then written from whichever object is active. BtnNext
 * and BtnPrev move i, swap the active object and relabel, which also rewrites the saved code, so
 * the next Start restores it. Every frame the object eases toward a scene object named after it
 * with "mt" appended.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Formation : MonoBehaviour {
    /// <summary>
    /// Target the object eases toward; it is looked up by name again every frame.
    /// </summary>
    public Transform pos;
    public GameObject[] players;
    /// <summary>
    /// Index into players of the shown formation, kept in step with the active object by
    /// lastformation and the buttons.
    /// </summary>
    public int i;
    string posisi;

    /// <summary>
    /// One label per slot; SetPositionNames writes indexes 0 to 10, so fewer than eleven entries
    /// would throw.
    /// </summary>
    public Text[] namaposisi;

    /// <summary>
    /// Code read back from PlayerPrefs, which lastformation compares against "1" to "5".
    /// </summary>
    public string formation;
    public Text formtext;

    /// <summary>
    /// Shown after any formation change made through the buttons.
    /// </summary>
    public GameObject submits;

    void Start()
    {
        // Must run before SetPositionNames, since that reads which formation object is active,
        // and lastformation is what activates it.
        lastformation();
        // The target must exist under exactly this name, or Find returns null and reading
        // .transform throws.
        pos = GameObject.Find(gameObject.name + "mt").transform;
        SetPositionNames();
    }

    void LateUpdate()
    {
       // Lerp's t is frame time plus a constant; at 60 fps t ≈ 0.0167 + 0.025 = 0.042, so each
       // frame covers about 4% of the remaining gap, and more at lower frame rates. Lerp clamps t
       // at 1.
       transform.position = Vector3.Lerp(transform.position, pos.transform.position, Time.deltaTime + 0.025f);

        // Looked up again after the move, so the next frame follows whichever object now holds
        // that name.
        pos = GameObject.Find(gameObject.name + "mt").transform;
    }

    public void BtnNext()
    {
        // Stops at the last entry; with five entries and i = 4 nothing changes, yet
        // SetPlayerOverall below still runs.
        if ((i + 1) < players.Length)
        {
            // The current object is deactivated before i moves so that only one formation object
            // stays active, which SetPositionNames relies on.
            players[i].SetActive(false);
            i++;
            GameObject.Find("txt_formation_info").GetComponent<Text>().text = players[i].name;
            players[i].SetActive(true);

            SetPositionNames();
            submits.SetActive(true);
        }
        MyTeamSetting.Instance.SetPlayerOverall();
    }

    public void BtnPrev()
    {
        // Same as i > 0; at index 0 a press only reruns SetPlayerOverall.
        if((i-1) > -1)
        {
            players[i].SetActive(false);
            i--;
            GameObject.Find("txt_formation_info").GetComponent<Text>().text = players[i].name;
            players[i].SetActive(true);

            SetPositionNames();
            submits.SetActive(true);
        }
        MyTeamSetting.Instance.SetPlayerOverall();
    }


    void SetPositionNames()
    {
        // Entries are checked in order and the first active one wins; if none is active, the
        // labels and saved code stay as they were. The saved code is the index plus one, so moving
        // with the buttons persists the choice.
        if (players[0].activeSelf)
        {
            PlayerPrefs.SetString("formation", "1");
            namaposisi[0].text = "GK";
            namaposisi[1].text = "LB";
            namaposisi[2].text = "LCB";
            namaposisi[3].text = "RCB";
            namaposisi[4].text = "RB";
            namaposisi[5].text = "LM";
            namaposisi[6].text = "LCM";
            namaposisi[7].text = "RCM";
            namaposisi[8].text = "RM";
            namaposisi[9].text = "LCF";
            namaposisi[10].text = "RCF";
        }
        else if (players[1].activeSelf)
        {
            PlayerPrefs.SetString("formation", "2");
            namaposisi[0].text = "GK";
            namaposisi[1].text = "LCB";
            namaposisi[2].text = "CB";
            namaposisi[3].text = "RCB";
            namaposisi[4].text = "LCM";
            namaposisi[5].text = "CM";
            namaposisi[6].text = "CM";
            namaposisi[7].text = "CM";
            namaposisi[8].text = "RCM";
            namaposisi[9].text = "LCF";
            namaposisi[10].text = "RCF";
        }
        else if (players[2].activeSelf)
        {
            PlayerPrefs.SetString("formation", "3");
            namaposisi[0].text = "GK";
            namaposisi[1].text = "LWB";
            namaposisi[2].text = "CB";
            namaposisi[3].text = "CB";
            namaposisi[4].text = "RWB";
            namaposisi[5].text = "CDM";
            namaposisi[6].text = "CM";
            namaposisi[7].text = "LW";
            namaposisi[8].text = "AM";
            namaposisi[9].text = "RW";
            namaposisi[10].text = "CF";
        }
        else if (players[3].activeSelf)
        {
            PlayerPrefs.SetString("formation", "4");
            namaposisi[0].text = "GK";
            namaposisi[1].text = "LWB";
            namaposisi[2].text = "LCB";
            namaposisi[3].text = "CB";
            namaposisi[4].text = "RCB";
            namaposisi[5].text = "RWB";
            namaposisi[6].text = "LCM";
            namaposisi[7].text = "RCM";
            namaposisi[8].text = "AM";
            namaposisi[9].text = "LCF";
            namaposisi[10].text = "RCF";
        }
        else if (players[4].activeSelf)
        {
            PlayerPrefs.SetString("formation", "5");
            namaposisi[0].text = "GK";
            namaposisi[1].text = "LB";
            namaposisi[2].text = "LCB";
            namaposisi[3].text = "RCB";
            namaposisi[4].text = "RB";
            namaposisi[5].text = "DM";
            namaposisi[6].text = "LCM";
            namaposisi[7].text = "RCM";
            namaposisi[8].text = "LCF";
            namaposisi[9].text = "CF";
            namaposisi[10].text = "RCF";
        }
    }

    void lastformation()
    {
        // A missing key is written as "1" first, so a fresh install starts on the first entry.
        if(PlayerPrefs.HasKey("formation"))
        {
            formation = PlayerPrefs.GetString("formation");
        }
        else
        {
            PlayerPrefs.SetString("formation", "1");
            formation = PlayerPrefs.GetString("formation");
        }

        // Any stored string other than "1" to "5" matches no branch, leaving i and the objects'
        // active states as set in the scene.
        if (formation == "1")
        {
            // The shape shown for each code here differs from the order of the Dramelio.EFormation
            // cases, so labels and codes must be changed together.
            i = 0;
            formtext.text = "4-4-2";
            OnFormationSet(Dramelio.EFormation._442);
            players[0].SetActive(true);
            players[1].SetActive(false);
            players[2].SetActive(false);
            players[3].SetActive(false);
            players[4].SetActive(false);
        }
        if (formation == "2")
        {
            i = 1;
            formtext.text = "3-5-2";
            OnFormationSet(Dramelio.EFormation._352);
            players[0].SetActive(false);
            players[1].SetActive(true);
            players[2].SetActive(false);
            players[3].SetActive(false);
            players[4].SetActive(false);
        }
        if (formation == "3")
        {
            i = 2;
            formtext.text = "4-5-1";
            OnFormationSet(Dramelio.EFormation._451);
            players[0].SetActive(false);
            players[1].SetActive(false);
            players[2].SetActive(true);
            players[3].SetActive(false);
            players[4].SetActive(false);
        }
        if (formation == "4")
        {
            i = 3;
            formtext.text = "5-3-2";
            OnFormationSet(Dramelio.EFormation._532);
            players[0].SetActive(false);
            players[1].SetActive(false);
            players[2].SetActive(false);
            players[3].SetActive(true);
            players[4].SetActive(false);
        }
        if (formation == "5")
        {
            i = 4;
            formtext.text = "4-3-3";
            OnFormationSet(Dramelio.EFormation._433);
            players[0].SetActive(false);
            players[1].SetActive(false);
            players[2].SetActive(false);
            players[3].SetActive(false);
            players[4].SetActive(true);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        // Keeps the name of the last object whose collider entered this trigger.
        posisi = "" + other.gameObject.name;
    }

    /// <summary>
    /// Called only from lastformation, with the enum value picked for the restored code.
    /// </summary>
    void OnFormationSet(Dramelio.EFormation _formation)
    {
        switch (_formation)
        {
            case Dramelio.EFormation._352:
                break;


            case Dramelio.EFormation._433:
                break;


            case Dramelio.EFormation._442:
                break;


            case Dramelio.EFormation._451:
                break;


            case Dramelio.EFormation._532:
                break;
        }
    }
}
