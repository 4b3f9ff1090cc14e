// Indexes AudioManager.soundClips.
public enum SoundClip
{
    /// <summary>
    /// Members number from 0 in order, so inserting one shifts every later index.
    /// </summary>
    ButtonClick,
    CoinSound,
    Swipe,
    Punch,
    BoatJump,
    Splash,
    soundPropellor,
    RocketUpDown,
    SpaceUpDown,
    SpaceAttack,
    soundDogBark,
    soundDogGrowl,
    soundDogCry,
}
