// Indexes AudioManager.musicClips.
public enum MusicClip
{
    MenuMusic,
    LevelMusic,
}
