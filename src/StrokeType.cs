namespace Avatar_Showdown
{
    /// <summary>
    /// Outline style for Tools.drawOutlineText; full is a complete ring of outline copies.
    /// </summary>
    enum StrokeType
    {
        full,
    }
}
