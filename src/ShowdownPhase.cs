namespace Avatar_Showdown
{
    /// <summary>
    /// Phases of a round in OnlineShowdownScreen: DoNothing until everyone has loaded, Setup shows
    /// the versus panels, Wait until the flash, Flash until the responses, Foul after an early
    /// press, and Wait2 shows the round's result.
    /// </summary>
    enum ShowdownPhase
    {
        DoNothing,
        Setup,
        Wait,
        Flash,
        Foul,
        Wait2,
    }
}
