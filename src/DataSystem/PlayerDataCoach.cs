/*
 * Holds values under a coach id and name: five stats as floats and a formation by id and by name,
 * each copied in by the constructor from the argument in the same position.
 */
using UnityEngine;
using Dramelio;

namespace DataSystem
{
    public class PlayerDataCoach
    {
   
        public int _IDCoach;
        public float _Attack;
        public float _Deff;
        public float _Strength;
        public float _Skill;
        public float _Speed;
        public string _NameCoach;
        public int _IDFormation;
        public string _Formation;
        /// <summary>
        /// Arguments follow the field order.
        /// </summary>
        public PlayerDataCoach(int idcoach, float attk, float deff, float str, float skill, float speed, string name, int idformation, string formation)
        {
            _IDCoach = idcoach;
            _Attack = attk;
            _Deff = deff;
            _Strength = str;
            _Skill = skill;
            _Speed = speed;
            _NameCoach = name;
            _IDFormation = idformation;
            _Formation = formation;
        }

    }
}
