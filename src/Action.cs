namespace Avatar_Showdown
{
    /// <summary>
    /// What happened to a duelist in a round; the match screens turn it into an AnimationType.
    /// </summary>
    enum Action
    {
        Ready,
        Win,
        Lose,
        Tie,
        Foul,
        NotFoul,
    }
}
