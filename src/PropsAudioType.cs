/*
 * Prop sounds; AudioManager loads each member's clip from Audio/Props/<name>.
 */
public enum PropsAudioType
{
    Snd_boom,
    Snd_boom2,
    Snd_break_dunpai,
    Snd_controller,
    Snd_feidie,
    Snd_frog_eat,
    Snd_frog_jump,
    Snd_huanxiongyanwu,
    Snd_luodi,
    Snd_mushroom,
    Snd_quanji,
    snd_room_roll1,
    snd_room_roll2,
}
