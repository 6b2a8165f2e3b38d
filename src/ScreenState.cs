namespace Avatar_Showdown
{
    /// <summary>
    /// Where a screen is in its life: coming on, shown, going off, or hidden under another
    /// screen.
    /// </summary>
    enum ScreenState
    {
        TransitionOn,
        Active,
        TransitionOff,
        Hidden,
    }
}
