/*
 * Round-end sounds; AudioManager loads each member's clip from Audio/Settlement/<name>.
 */
public enum SettlementAudioType
{
    Snd_win,
    Snd_draw,
    Snd_gameover,
}
