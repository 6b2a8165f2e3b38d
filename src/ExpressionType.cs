namespace Avatar_Showdown
{
    /// <summary>
    /// Faces set by Avatar.SetExpression. Those it has no case for (the Sad and Sweat variants)
    /// get its default, neutral face.
    /// </summary>
    enum ExpressionType
    {
        Normal,
        Happy,
        Sad,
        Sad2,
        Sad3,
        Sad4,
        Angry,
        Dead,
        Tired,
        Ready,
        Dazed,
        Sweat1,
        Sweat3,
        Random,
    }
}
