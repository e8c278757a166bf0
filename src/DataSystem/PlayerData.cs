/*
 * Holds one player card's fields as text, exactly as given; the constructor copies each argument
 * into the matching field, with _name going to nameP.
 */
using UnityEngine;

namespace DataSystem
{
    public class PlayerData
    {
        /// <summary>
        /// MyTeamSetting.SetPlayerOverall finds a card by this id and reads attack, speed,
        /// strength, skill and defend with int.TryParse, so non-numeric text counts as 0.
        /// </summary>
        public string id_card_player;
        public string code;
        public string id_user;
        public string id_m_position;
        public string nameP;
        public string number;
        public string pic;
        public string attack;
        public string speed;
        public string skill;
        public string defend;
        public string strength;
        public string type;
        public string status;
        public string blocked;
        public string position;
        public string overall;
        public string train;

        /// <summary>
        /// Arguments follow the field order, and all are strings, so a swapped argument lands in
        /// the wrong field without any error.
        /// </summary>
        public PlayerData(string _id_card_player,string _code, string _id_user, string _id_m_position, string _name, string _number, string _pic, string _attack, string _speed, string _skill, string _defend, string _strength, string _type, string _status, string _blocked, string _position, string _overall, string _train)
        {
            id_card_player = _id_card_player;
            code = _code;
            id_user = _id_user;
            id_m_position = _id_m_position;
            nameP = _name;
            number = _number;
            pic = _pic;
            attack = _attack;
            speed = _speed;
            skill = _skill;
            defend = _defend;
            strength = _strength;
            type = _type;
            status = _status;
            blocked = _blocked;
            position = _position;
            overall = _overall;
            train = _train;
        }
    }
}
