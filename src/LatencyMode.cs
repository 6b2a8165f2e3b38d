namespace Avatar_Showdown
{
    /// <summary>
    /// Latency setting cycled by the main menu's latency entry, which wraps the value through
    /// 0, 1 and 2.
    /// </summary>
    enum LatencyMode
    {
        None = 0,
        Low = 1,
        High = 2,
    }
}
