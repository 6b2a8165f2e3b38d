namespace Avatar_Showdown
{
    /// <summary>
    /// Animations an Avatar can play. Values 0 to 8 are the nine preset slots that AvatarManager
    /// fills and Avatar.Update indexes directly (Idle4 is the last slot, preset 0); the values
    /// after them are the custom clips, which Avatar.PlayAnimation maps to its custom slots.
    /// </summary>
    enum AnimationType
    {
        Cheer1 = 0,
        Cheer3 = 1,
        Cheer5 = 2,
        Moping0 = 3,
        Moping1 = 4,
        Moping4 = 5,
        Shocked = 6,
        Confused = 7,
        Idle4 = 8,

        Punch = 9,
        Faint = 10,
        Test = 11,
        Kick = 12,
        Stance = 13,
        Push = 14,
        Angry = 15,
    }
}
