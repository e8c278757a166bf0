/*
 * Keeps one persistent object that downloads and holds the player's cards, coaches and
 * per-position stat weights from the game server. Awake keeps the first instance across scene
 * loads and destroys later copies. The loaders send the "id_user" stored in PlayerPrefs, parse the
 * SimpleJSON reply and fill the public lists. getData rebuilds _PlayerDatas and raises
 * _PlayerDataDone, getValuePosition rebuilds _PlayerStatistik, which the overall-rating code
 * reads, and GetDatacoach appends to _PlayerCoachData, which GetCoachData and CheckCoachFormation
 * search by the "coachid" preference.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Text;
using SimpleJSON;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using Dramelio;

namespace DataSystem
{
    /// <summary>
    /// Pairs a building name with an integer location; it is a plain holder filled through its
    /// constructor.
    /// </summary>
    public class buildingCollection
    {
        public string _NameBuilding;
        public int _LocationBuilding;

        public buildingCollection (string name, int loc)
        {
            _NameBuilding = name;
            _LocationBuilding = loc;
        }
    }

    public class PlayerDatasInfo
    {
        public int _Attack;
        public int _Deff;
        public int _Strength;
        public int _Skill;
        public int _Speed;
        
        /// <summary>
        /// Parameters are in attack, defence, strength, skill, speed order, which differs from the
        /// attack, speed, technique, defence, strength order the rating helpers take.
        /// </summary>
        public PlayerDatasInfo(int attck, int deff, int str, int skill, int speed)
        {
            _Attack = attck;
            _Deff = deff;
            _Strength = str;
            _Skill = skill;
            _Speed = speed;
        }
    }
}

public class DramelioSystemSingleton : MonoBehaviour
{
    public static DramelioSystemSingleton Instance
    {
        get;
        private set;
    }

    /// <summary>
    /// A copy created by a later scene load finds Instance already set and destroys its own
    /// GameObject, so the first instance and the lists it has loaded survive.
    /// </summary>
    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            if (Instance == null)
            {
                Debug.Log("error when trying to create singleton");
            }
            // do not destroy this object when a new scene is loaded.
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public delegate void GetDataPlayerDone();
    /// <summary>
    /// Static, so handlers can subscribe without a reference to the instance; getData raises it
    /// only after a successful download has rebuilt _PlayerDatas.
    /// </summary>
    public static event GetDataPlayerDone _PlayerDataDone;
    
    public string _dataCoach;
    public bool SaveBuildingMap = true;
    public List<DataSystem.buildingCollection> BuildingCollection = new List<DataSystem.buildingCollection>();
    public List<DataSystem.buildingCollection> RemoveBuilding = new List<DataSystem.buildingCollection>();
    public List<DataSystem.PlayerData> _PlayerDatas = new List<DataSystem.PlayerData>();
    public List<DataSystem.PlayerDataStatistik> _PlayerStatistik = new List<DataSystem.PlayerDataStatistik>();
    public List<DataSystem.PlayerDataCoach> _PlayerCoachData = new List<DataSystem.PlayerDataCoach>();
    public bool firstIn;
    public DateTime time_;

    /// <summary>
    /// Builds a label of the selected coach's positive bonuses, each multiplied by _val, in ATK,
    /// DEF, SKL, STR, SPD order with a trailing space. For example, attack 2, speed 4 and _val 1.5
    /// give "ATK +3 SPD +6 ". The result is empty when no coach matches "coachid" or when no stat
    /// is above zero.
    /// </summary>
    public string GetCoachData (float _val)
    {
        string _talent = string.Empty;
        foreach (var data in Instance._PlayerCoachData)
        {
            // Coach ids are compared as strings against the "coachid" preference, and the loop
            // stops after the first match.
            if(data._IDCoach.ToString() == PlayerPrefs.GetString("coachid"))
            {
                string talentCoachData = string.Empty;
                if(data._Attack > 0)
                {
                    talentCoachData += "ATK +" + (data._Attack * _val) +" ";
                }
                if (data._Deff > 0)
                {
                    talentCoachData += "DEF +" + (data._Deff * _val) +" ";
                }
                if (data._Skill > 0)
                {
                    talentCoachData += "SKL +" + (data._Skill * _val) +" ";
                }
                if (data._Strength > 0)
                {
                    talentCoachData += "STR +" + (data._Strength * _val) +" ";
                }
                if (data._Speed > 0)
                {
                    talentCoachData += "SPD +" + (data._Speed * _val) +" ";
                }

                _talent = talentCoachData;
                break;
            }
        }
        return _talent;
    }

    /// <summary>
    /// Returns true only when the first coach matching "coachid" has exactly the formation string
    /// _val; a different formation or no matching coach gives false.
    /// </summary>
    public bool CheckCoachFormation (string _val)
    {
        bool _checkIfCoachFormationHaveAValue = false;
        foreach (var data in Instance._PlayerCoachData)
        {
            if(data._IDCoach.ToString() == PlayerPrefs.GetString("coachid"))
            {
                if(data._Formation == _val)
                {
                    _checkIfCoachFormationHaveAValue = true;
                }
                else
                {
                    _checkIfCoachFormationHaveAValue = false;
                }
                break;
            }
        }
        return _checkIfCoachFormationHaveAValue;
    }
    
    /// <summary>
    /// Constructing WWW starts the request at once; getData waits on it and then rebuilds
    /// _PlayerDatas.
    /// </summary>
    public void GetDataPlayerCard()
    {
        WWWForm form = new WWWForm();
        form.AddField("id_user", PlayerPrefs.GetString("id_user"));
        print(PlayerPrefs.GetString("id_user"));

        WWW www = new WWW(Dramelio.ConstVariable.UrlGetDataPlayer, form);
        StartCoroutine(getData(www));
    }

    public void GetDataPlayerPosition()
    {
        // Unlike the card and coach loaders, this request sends no user id, so the weights are the
        // same for every player.
        WWW www = new WWW(Dramelio.ConstVariable.UrlGetDataPositionValue);
        StartCoroutine(getValuePosition(www));
    }

    /// <summary>
    /// Callers must run this with StartCoroutine. _PlayerCoachData is not cleared first, so each
    /// call appends the server's whole coach list again; a request error adds nothing and reports
    /// nothing.
    /// </summary>
    public IEnumerator GetDatacoach()
    {
        WWWForm Form = new WWWForm();
        Form.AddField("id_user", PlayerPrefs.GetString("id_user"));
        WWW www = new WWW(Dramelio.ConstVariable.UrlGetDataCoach, Form);

        yield return www;

        if (www.error == null)
        {
            var N = JSON.Parse(www.text);
            for (int i = 0; i < N["coach"].Count; i++)
            {
                int _IDCoach = N["coach"][i]["id_card_coach"].AsInt;
                float _Attack = N["coach"][i]["attack"].AsFloat;
                float _Deff = N["coach"][i]["defend"].AsFloat;
                float _Strength = N["coach"][i]["strength"].AsFloat;
                float _Skill = N["coach"][i]["skill"].AsFloat;
                float _Speed = N["coach"][i]["speed"].AsFloat;
                string _NameCoach = N["coach"][i]["name"];
                int _IDFormation = N["coach"][i]["id_m_formation"].AsInt;
                string _Formation = N["coach"][i]["formation"];

                DataSystem.PlayerDataCoach _coachdata = new DataSystem.PlayerDataCoach(_IDCoach, _Attack, _Deff, _Strength, _Skill, _Speed, _NameCoach, _IDFormation, _Formation);
                _PlayerCoachData.Add(_coachdata);
            }
        }
        
    }
    
    /// <summary>
    /// Replaces _PlayerStatistik only when "status" is true; on a request error or a false status
    /// the previous weights stay in place.
    /// </summary>
    IEnumerator getValuePosition (WWW www)
    {
        yield return www;
        if(www.error != null)
        {
            DramelioStaticFunction.MessageReport(www.error.ToString(),Dramelio.ETypeMessage.ERROR);
        }
        else
        {
            var N = JSON.Parse(www.text);
            bool stats = N["status"].AsBool;

            if(stats)
            {
                _PlayerStatistik.Clear();
                DramelioStaticFunction.MessageReport("Stats True", Dramelio.ETypeMessage.LOG);
                int _count = N["data"].Count;
                
                for (int i = 0; i < _count; ++i)
                {
                    // "Position" must be the exact name of an EPositonPlayer member such as "CB";
                    // Enum.Parse throws on any other text, which ends this coroutine with the list
                    // only partly filled.
                    Dramelio.EPositonPlayer Pos = (Dramelio.EPositonPlayer)Enum.Parse(typeof(Dramelio.EPositonPlayer), N["data"][i]["Position"]);
                    float Attack = N["data"][i]["Attack"].AsFloat;
                    float Deffend = N["data"][i]["Defend"].AsFloat;
                    float Strength = N["data"][i]["Strength"].AsFloat;
                    float Skill = N["data"][i]["Skill"].AsFloat;
                    float Speed = N["data"][i]["Speed"].AsFloat;

                    DataSystem.PlayerDataStatistik _datas = new DataSystem.PlayerDataStatistik(Pos,Attack, Deffend, Strength, Skill, Speed);
                    _PlayerStatistik.Add(_datas);
                }

                // Debug output of every loaded weight row.
                foreach(var dat in _PlayerStatistik)
                {
                    print (dat._Pos.ToString() + " " + dat._Attack + " " + dat._Deff + " " + dat._Skill + " " + dat._Speed + " " + dat._Strength);
                }
            }
            else
            {
                DramelioStaticFunction.MessageReport("status gagal", Dramelio.ETypeMessage.WARNING);
            }
        }
    }

    
    IEnumerator getData(WWW www)
    {        
        yield return www;

        if (www.error == null)
        {
            print("jalan");

            var N = JSON.Parse(www.text);
            int playerCount = N["player"].Count;

            print(N);

            // Clearing first makes the list mirror only the latest reply; every field is stored as
            // the raw string from the JSON.
            _PlayerDatas.Clear();
            
            for (int i = 0; i < playerCount; ++i)
            {

                string _id_card_player = N["player"][i]["id_card_player"];
                string _code = N["player"][i]["code"];
                string _id_user = N["player"][i]["id_user"];
                string _id_m_position = N["player"][i]["id_m_position"];
                string _name = N["player"][i]["name"];
                string _number = N["player"][i]["number"];
                string _pic = N["player"][i]["pic"];
                string _attack = N["player"][i]["attack"];
                string _speed = N["player"][i]["speed"];
                string _skill = N["player"][i]["skill"];
                string _defend = N["player"][i]["defend"];
                string _strength = N["player"][i]["strength"];
                string _type = N["player"][i]["type"];
                string _status = N["player"][i]["status"];
                string _blocked = N["player"][i]["blocked"];
                string _position = N["player"][i]["position"];
                string _overall = N["player"][i]["overall"];
                string _train = N["player"][i]["train"];
                
                // here i add a datas to datatype list of PlayerData
                _PlayerDatas.Add(new DataSystem.PlayerData(_id_card_player, _code, _id_user, _id_m_position, _name, _number, _pic, _attack, _speed, _skill, _defend, _strength, _type, _status, _blocked, _position, _overall, _train));
            }

            // Raised after all rows are added, so handlers see the complete list.
            _PlayerDataDone();
        }
        else
        {
            DramelioStaticFunction.MessageReport(www.error.ToString(), Dramelio.ETypeMessage.ERROR);
        }
    }
}
