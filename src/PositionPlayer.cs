/*
 * Holds one team slot's position, card id, stats and Overall, which MyTeamSetting.SetPlayerOverall
 * fills in for each position label.
 */
using UnityEngine;

public class PositionPlayer : MonoBehaviour {

    public Dramelio.EPositonPlayer _PlayerPosition;

    public string _IDChar;
    public int _Attack;
    public int _Deff;
    public int _Str;
    public int _Skill;
    public int _Speed;
    public float at;
    public float def;
    public float st;
    public float sk;
    public float sp;

    public int Overall;
}
