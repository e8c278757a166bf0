namespace Dramelio
{
    /// <summary>
    /// The three kinds of report DramelioStaticFunction.MessageReport writes.
    /// </summary>
    public enum ETypeMessage
    {
        ERROR,
        LOG,
        WARNING
    }

    /// <summary>
    /// Player positions; Formation's labels and the server's "Position" values are parsed into it by name.
    /// </summary>
    public enum EPositonPlayer
    {
        AM, CB, CDM, CF, CM, DM, GK, LB, LCB, LCF, LCM, LM, LW, LWB, RB, RCB, RCF, RCM, RM, RW, RWB
    }

    public enum EFormation
    {
        _352,
        _433,
        _442,
        _451,
        _532
    }

    /// <summary>
    /// The seven building spots of the training map; the value is the server's id_lokasi and the
    /// number in the PlayerPrefs key "building" + value.
    /// </summary>
    public enum ELocationBuilding
    {
        LOC1 = 1,
        LOC2 = 2,
        LOC3 = 3,
        LOC4 = 4,
        LOC5 = 5,
        LOC6 = 6,
        LOC7 = 7
    }
}
