namespace Avatar_Showdown
{
    /// <summary>
    /// Phases of a two-player match in OnlineMatchScreen, in the order a round passes through
    /// them; None is before the match starts and Exit is after it has been left.
    /// </summary>
    enum MatchPhase
    {
        None,
        Initialize,
        Setup,
        Wait,
        Flash,
        Foul,
        Outcome,
        Exit,
    }
}
