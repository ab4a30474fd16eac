/*
 * Character sounds; AudioManager loads each member's clip from Audio/Player/<name>.
 */
public enum PlayerAudioType
{
    Snd_jump,
    Snd_death,
    Snd_taiqi,
    Snd_touzhi,
    Snd_xuanyun,
    Snd_chuansong,
}
