/*
 * Sums per-position ratings into _OverallText. While the object is enabled, SetPlayerOverall runs
 * on each DramelioSystemSingleton._PlayerDataDone event. For each position label it reads the card
 * id stored in PlayerPrefs and copies that card's stats from the loaded PlayerData list into the
 * label's PositionPlayer. It then rates the card with DramelioStaticFunction.ChangeValue and adds
 * the ratings up.
 */
using UnityEngine;
using DataSystem;
using System;
using UnityEngine.UI;

public class MyTeamSetting : MonoBehaviour {
    [SerializeField]
    private Text _OverallText;
    public static MyTeamSetting Instance { get; private set; }

    /// <summary>
    /// The first instance becomes Instance; later ones leave it unchanged.
    /// </summary>
    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }

        if (Instance == null)
        {
            Debug.Log("error when trying to create singleton");
        }
    }

    void OnEnable()
    {
        DramelioSystemSingleton._PlayerDataDone += SetPlayerOverall;
    }

    /// <summary>
    /// Unsubscribing here stops a disabled or destroyed object from still receiving the event.
    /// </summary>
    void OnDisable()
    {
        DramelioSystemSingleton._PlayerDataDone -= SetPlayerOverall;
    }

    public Text[] namaposisi;

    public void SetPlayerOverall()
    {
        int total = 0;
        int posid = 0;
        // Labels are numbered from 1 in array order: the first reads key playerid1, the second
        // playerid2.
        foreach (Text posisi in namaposisi) 
        { 
            posid++;
            print("playerid" + posid);

            string idch = PlayerPrefs.GetString("playerid" + posid); //ID player untuk diset ke Position Player

            // Stats stay 0 when no card matches the id; int.TryParse also leaves 0 for non-numeric
            // text.
            int attk = 0;
            int spd = 0;
            int str = 0;
            int skill = 0;
            int def = 0;
            posisi.GetComponent<PositionPlayer>()._IDChar = idch;

            foreach (PlayerData x in DramelioSystemSingleton.Instance._PlayerDatas) 
            {
                if (x.id_card_player == idch) 
                {
                    int.TryParse(x.attack, out attk);
                    int.TryParse(x.speed, out spd);
                    int.TryParse(x.strength, out str);
                    int.TryParse(x.skill, out skill);
                    int.TryParse(x.defend, out def);
                    posisi.GetComponent<PositionPlayer>()._Attack = attk;
                    posisi.GetComponent<PositionPlayer>()._Speed = spd;
                    posisi.GetComponent<PositionPlayer>()._Str = str;
                    posisi.GetComponent<PositionPlayer>()._Skill = skill;
                    posisi.GetComponent<PositionPlayer>()._Deff = def;
                }
            }

            // The label's text must be an EPositonPlayer member name, or Enum.Parse throws.
            posisi.GetComponent<PositionPlayer>()._PlayerPosition = (Dramelio.EPositonPlayer)System.Enum.Parse(typeof(Dramelio.EPositonPlayer), posisi.text);

            Dramelio.EPositonPlayer _EPosition = posisi.GetComponent<PositionPlayer>()._PlayerPosition;
            
            posisi.GetComponent<PositionPlayer>().Overall = DramelioStaticFunction.ChangeValue(_EPosition, attk,spd,skill,def,str);
            total += DramelioStaticFunction.ChangeValue(_EPosition, attk, spd, skill, def, str);
        }
        _OverallText.text = total.ToString();
    }
}
