namespace Avatar_Showdown
{
    /// <summary>
    /// Whether a Showdown player is a signed-in gamer or the computer.
    /// </summary>
    enum PlayerType
    {
        Gamer,
        Computer,
    }
}
