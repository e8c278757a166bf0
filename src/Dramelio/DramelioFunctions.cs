/*
 * Holds the game server endpoints, a tagged logger and the overall-rating calculation.
 * OnPositionPlayer maps a position to its per-position wrapper, and each wrapper calls ChangeValue
 * with that same position. ChangeValue weights the five stats with the entry for that position in
 * DramelioSystemSingleton's _PlayerStatistik, so ratings stay 0 until getValuePosition has
 * downloaded the weights.
 */
using UnityEngine;

namespace Dramelio
{
    /// <summary>
    /// Endpoint addresses that the loaders pass to WWW; the version check uses the Android version
    /// endpoint.
    /// </summary>
    public class ConstVariable
    {
        public const string UrlGetDataIklanPopUp = "http://game-server.example/dramelio/get_iklan/get";
        public const string UrlGetDataPositionValue = "http://game-server.example/development/dramelio/get_value_position/get";
        public const string UrlGetMapsBuilding = "http://game-server.example/dramelio/post_building_location/get";
        public const string UrlSendDataMapsBuilding = "http://game-server.example/dramelio/post_building_location/post";
        public const string UrlDeleteDataMapBuilding = "http://game-server.example/dramelio/post_building_location/delete";
        public const string UrlSendDataHowTo = "http://game-server.example/dramelio/post_howto/update";
        public const string UrlGetDataPlayer = "http://game-server.example/dramelio/Get_myplayer/get";
        public const string UrlGetDataCoach = "http://game-server.example/dramelio/get_mycoach/get";
        public const string UrlGetDataLineUpCoach = "http://game-server.example/dramelio/post_lineupteam/get_coach";
        public const string UrlGetDataCheckVersion = "http://game-server.example/dramelio/get_version/get";
        public const string UrlGetDataCheckVersionIOS = "http://game-server.example/dramelio/get_version/ios";
        public const string UrlGetDataCheckVersionAndroid = "http://game-server.example/dramelio/get_version/android";
    }
}

public class DramelioStaticFunction : MonoBehaviour
{
    /// <summary>
    /// ERROR, LOG and WARNING all go to Debug.Log, so the level only changes the prefix text; any
    /// other enum value prints nothing.
    /// </summary>
    public static void MessageReport (string Message, Dramelio.ETypeMessage e)
    {
        switch (e)
        {
            case Dramelio.ETypeMessage.ERROR:
                Debug.Log("App Error ::" + Message);
                break;
            case Dramelio.ETypeMessage.LOG:
                Debug.Log("App Log ::" + Message);
                break;
            case Dramelio.ETypeMessage.WARNING:
                Debug.Log("App Warning ::" + Message);
                break;
        }
    }
    
    /// <summary>
    /// Arguments must come in attack, speed, technique, defence, strength order; the technique
    /// value is later weighted by the statistic's _Skill. Every case delegates to a wrapper with
    /// the same name, and a position with no case returns 0.
    /// </summary>
    public static int OnPositionPlayer (Dramelio.EPositonPlayer _PlayerPos, int _Attack, int _Speed, int _Teknik, int _Deff, int _Strength)
    {
        int _overAllPosition = 0;
        switch (_PlayerPos)
        {
            case Dramelio.EPositonPlayer.AM:
                _overAllPosition = AM(_Attack,_Speed,_Teknik,_Deff,_Strength);
                break;
            case Dramelio.EPositonPlayer.CB:
                _overAllPosition = CB(_Attack, _Speed, _Teknik, _Deff, _Strength);
                break;
            case Dramelio.EPositonPlayer.CDM:
                _overAllPosition = CDM(_Attack, _Speed, _Teknik, _Deff, _Strength);
                break;
            case Dramelio.EPositonPlayer.CF:
                _overAllPosition = CF(_Attack, _Speed, _Teknik, _Deff, _Strength);
                break;
            case Dramelio.EPositonPlayer.CM:
                _overAllPosition = CM(_Attack, _Speed, _Teknik, _Deff, _Strength);
                break;
            case Dramelio.EPositonPlayer.DM:
                _overAllPosition = DM(_Attack, _Speed, _Teknik, _Deff, _Strength);
                break;
            case Dramelio.EPositonPlayer.GK:
                _overAllPosition = GK(_Attack, _Speed, _Teknik, _Deff, _Strength);
                break;
            case Dramelio.EPositonPlayer.LB:
                _overAllPosition = LB(_Attack, _Speed, _Teknik, _Deff, _Strength);
                break;
            case Dramelio.EPositonPlayer.LCB:
                _overAllPosition = LCB(_Attack, _Speed, _Teknik, _Deff, _Strength);
                break;
            case Dramelio.EPositonPlayer.LCF:
                _overAllPosition = LCF(_Attack, _Speed, _Teknik, _Deff, _Strength);
                break;
            case Dramelio.EPositonPlayer.LCM:
                _overAllPosition = LCM(_Attack, _Speed, _Teknik, _Deff, _Strength);
                break;
            case Dramelio.EPositonPlayer.LM:
                _overAllPosition = LM(_Attack, _Speed, _Teknik, _Deff, _Strength);
                break;
            case Dramelio.EPositonPlayer.LW:
                _overAllPosition = LW(_Attack, _Speed, _Teknik, _Deff, _Strength);
                break;
            case Dramelio.EPositonPlayer.LWB:
                _overAllPosition = LWB(_Attack, _Speed, _Teknik, _Deff, _Strength);
                break;
            case Dramelio.EPositonPlayer.RB:
                _overAllPosition = RB(_Attack, _Speed, _Teknik, _Deff, _Strength);
                break;
            case Dramelio.EPositonPlayer.RCB:
                _overAllPosition = RCB(_Attack, _Speed, _Teknik, _Deff, _Strength);
                break;
            case Dramelio.EPositonPlayer.RCF:
                _overAllPosition = RCF(_Attack, _Speed, _Teknik, _Deff, _Strength);
                break;
            case Dramelio.EPositonPlayer.RCM:
                _overAllPosition = RCM(_Attack, _Speed, _Teknik, _Deff, _Strength);
                break;
            case Dramelio.EPositonPlayer.RM:
                _overAllPosition = RM(_Attack, _Speed, _Teknik, _Deff, _Strength);
                break;
            case Dramelio.EPositonPlayer.RW:
                _overAllPosition = RW(_Attack, _Speed, _Teknik, _Deff, _Strength);
                break;
            case Dramelio.EPositonPlayer.RWB:
                _overAllPosition = RWB(_Attack, _Speed, _Teknik, _Deff, _Strength);
                break;
        }
        // The value is whatever ChangeValue produced for the matched position.
        return _overAllPosition;
    }

    /// <summary>
    /// This and each wrapper below pass their own position and the five stats to ChangeValue
    /// unchanged, so a position's weighting lives only in the server's statistics for that
    /// position, not in these methods.
    /// </summary>
    static int AM (int _Attack, int _Speed, int _Teknik, int _Deff, int _Strength)
    {
        return ChangeValue(Dramelio.EPositonPlayer.AM,_Attack,_Speed,_Teknik,_Deff,_Strength);
    }

    static int CB(int _Attack, int _Speed, int _Teknik, int _Deff, int _Strength)
    {
        return ChangeValue(Dramelio.EPositonPlayer.CB, _Attack, _Speed, _Teknik, _Deff, _Strength);
    }

    static int CDM(int _Attack, int _Speed, int _Teknik, int _Deff, int _Strength)
    {
        return ChangeValue(Dramelio.EPositonPlayer.CDM, _Attack, _Speed, _Teknik, _Deff, _Strength);
    }

    static int CF(int _Attack, int _Speed, int _Teknik, int _Deff, int _Strength)
    {
        return ChangeValue(Dramelio.EPositonPlayer.CF, _Attack, _Speed, _Teknik, _Deff, _Strength);
    }

    static int CM(int _Attack, int _Speed, int _Teknik, int _Deff, int _Strength)
    {
        return ChangeValue(Dramelio.EPositonPlayer.CM, _Attack, _Speed, _Teknik, _Deff, _Strength);
    }

    static int DM(int _Attack, int _Speed, int _Teknik, int _Deff, int _Strength)
    {
        return ChangeValue(Dramelio.EPositonPlayer.DM, _Attack, _Speed, _Teknik, _Deff, _Strength);
    }

    static int GK(int _Attack, int _Speed, int _Teknik, int _Deff, int _Strength)
    {
        return ChangeValue(Dramelio.EPositonPlayer.GK, _Attack, _Speed, _Teknik, _Deff, _Strength);
    }

    static int LB(int _Attack, int _Speed, int _Teknik, int _Deff, int _Strength)
    {
        return ChangeValue(Dramelio.EPositonPlayer.LB, _Attack, _Speed, _Teknik, _Deff, _Strength);
    }

    static int LCB(int _Attack, int _Speed, int _Teknik, int _Deff, int _Strength)
    {
        return ChangeValue(Dramelio.EPositonPlayer.LCB, _Attack, _Speed, _Teknik, _Deff, _Strength);
    }

    static int LCF(int _Attack, int _Speed, int _Teknik, int _Deff, int _Strength)
    {
        return ChangeValue(Dramelio.EPositonPlayer.LCF, _Attack, _Speed, _Teknik, _Deff, _Strength);
    }

    static int LCM(int _Attack, int _Speed, int _Teknik, int _Deff, int _Strength)
    {
        return ChangeValue(Dramelio.EPositonPlayer.LCM, _Attack, _Speed, _Teknik, _Deff, _Strength);
    }

    static int LM(int _Attack, int _Speed, int _Teknik, int _Deff, int _Strength)
    {
        return ChangeValue(Dramelio.EPositonPlayer.LM, _Attack, _Speed, _Teknik, _Deff, _Strength);
    }

    static int LW(int _Attack, int _Speed, int _Teknik, int _Deff, int _Strength)
    {
        return ChangeValue(Dramelio.EPositonPlayer.LW, _Attack, _Speed, _Teknik, _Deff, _Strength);
    }

    static int LWB(int _Attack, int _Speed, int _Teknik, int _Deff, int _Strength)
    {
        return ChangeValue(Dramelio.EPositonPlayer.LWB, _Attack, _Speed, _Teknik, _Deff, _Strength);
    }

    static int RB(int _Attack, int _Speed, int _Teknik, int _Deff, int _Strength)
    {
        return ChangeValue(Dramelio.EPositonPlayer.RB, _Attack, _Speed, _Teknik, _Deff, _Strength);
    }

    static int RCB(int _Attack, int _Speed, int _Teknik, int _Deff, int _Strength)
    {
        return ChangeValue(Dramelio.EPositonPlayer.RCB, _Attack, _Speed, _Teknik, _Deff, _Strength);
    }

    static int RCF(int _Attack, int _Speed, int _Teknik, int _Deff, int _Strength)
    {
        return ChangeValue(Dramelio.EPositonPlayer.RCF, _Attack, _Speed, _Teknik, _Deff, _Strength);
    }

    static int RCM(int _Attack, int _Speed, int _Teknik, int _Deff, int _Strength)
    {
        return ChangeValue(Dramelio.EPositonPlayer.RCM, _Attack, _Speed, _Teknik, _Deff, _Strength);
    }

    static int RM(int _Attack, int _Speed, int _Teknik, int _Deff, int _Strength)
    {
        return ChangeValue(Dramelio.EPositonPlayer.RM, _Attack, _Speed, _Teknik, _Deff, _Strength);
    }

    static int RW(int _Attack, int _Speed, int _Teknik, int _Deff, int _Strength)
    {
        return ChangeValue(Dramelio.EPositonPlayer.RW, _Attack, _Speed, _Teknik, _Deff, _Strength);
    }

    static int RWB(int _Attack, int _Speed, int _Teknik, int _Deff, int _Strength)
    {
        return ChangeValue(Dramelio.EPositonPlayer.RWB, _Attack, _Speed, _Teknik, _Deff, _Strength);
    }

    
    /// <summary>
    /// Scans the singleton's _PlayerStatistik for the first entry whose _Pos equals pos. With no
    /// match, as happens before getValuePosition has filled the list, the overall stays 0.
    /// </summary>
    public static int ChangeValue (Dramelio.EPositonPlayer pos, int _Attack, int _Speed, int _Teknik, int _Deff, int _Strength)
    {
        int _Overall = 0;
        foreach (var _playerStats in DramelioSystemSingleton.Instance._PlayerStatistik)
        {
            if(_playerStats._Pos == pos)
            {
                // Each raw stat is multiplied by its server weight: attack with _Attack, speed
                // with _Speed, technique with _Skill, defence with _Deff and strength with
                // _Strength.
                float _AttackCal = _Attack * _playerStats._Attack;
                float _SpeedCal = _Speed * _playerStats._Speed;
                float _TeknikCal = _Teknik * _playerStats._Skill;
                float _DeffCal = _Deff * _playerStats._Deff;
                float _StrengthCal = _Strength * _playerStats._Strength;

                // The cast applies to the float sum before the division, so the total is truncated
                // to int and then integer-divided by 5. For example, attack 80×1.0, speed 70×0.5,
                // technique 60×0.5, defence 40×0.2 and strength 50×0.3 give 80+35+30+8+15=168, and
                // 168/5 is 33. With every weight at 1.0, the result is the truncated average of
                // the five stats.
                _Overall = (int)(_AttackCal + _SpeedCal + _TeknikCal + _DeffCal + _StrengthCal) / 5;
                // Any later entry for the same position is ignored.
                break;
                
            }
        }

        return _Overall;
    }

    public static int ChangeValueFormation (Dramelio.EFormation _formation, int _overall)
    {
        int _correctOverall = 0;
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
        return _correctOverall;
    }
}
