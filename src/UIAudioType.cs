/*
 * Interface sounds; AudioManager loads each member's clip from Audio/UI/<name>, and snd_none
 * plays nothing.
 */
public enum UIAudioType
{
    snd_none,
    snd_ok,
    snd_cancel,
    snd_select,
}
