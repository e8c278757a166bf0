/*
 * Holds a position from EPositonPlayer with five float stats; the constructor copies its arguments
 * into the fields in the order given, position first.
 */
using UnityEngine;
using Dramelio;

namespace DataSystem
{
    public class PlayerDataStatistik
    {
        public EPositonPlayer _Pos;
        public float _Attack;
        public float _Deff;
        public float _Strength;
        public float _Skill;
        public float _Speed;

        public PlayerDataStatistik(EPositonPlayer Pos,float attck, float deff, float str, float skill, float speed)
        {
            _Pos = Pos;
            _Attack = attck;
            _Deff = deff;
            _Strength = str;
            _Skill = skill;
            _Speed = speed;
        }

    }
}
