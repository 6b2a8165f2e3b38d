namespace Avatar_Showdown
{
    /// <summary>
    /// How a session is played. The value is stored in SessionProperties[0] and read back as
    /// Sts.NetMode too, so the two enums keep the same numbers: Solo 0, Local 1, Live 2.
    /// </summary>
    enum PlayMode
    {
        Solo = 0,
        Local = 1,
        Live = 2,
    }
}
