/*
 * Plays one clip at a time on the AudioSource attached to the same GameObject. Clips are looked up
 * in the AudioManager singleton by player or props sound type. Each play call stops the current
 * sound before switching clips. A type with no clip returns early and leaves the current sound
 * playing.
 */
using UnityEngine;
namespace FenteDor.Unit
{
    [System.Serializable]
    public class AudioPlayer : MonoBehaviour
    {

        AudioSource mAudioSorce;
        #region MonoBehaviour
        private void Awake()
        {
            // Requires an AudioSource on this GameObject; play and stop use it without a null
            // check.
            mAudioSorce = GetComponent<AudioSource>();

        }
        #endregion

        public void play(PlayerAudioType type)
        {
            AudioClip clip = MonoSingleton<AudioManager>.Instance.getAudioClip(type);
            if (clip == null)
            {
                return;
            }
            mAudioSorce.Stop();
            mAudioSorce.clip = clip;
            mAudioSorce.Play();
        }
        public void play(PropsAudioType type)
        {
            AudioClip clip = MonoSingleton<AudioManager>.Instance.getAudioClip(type);
            if (clip == null)
            {
                return;
            }
            mAudioSorce.Stop();
            mAudioSorce.clip = clip;
            mAudioSorce.Play();
        }
        public void stop()
        {
            mAudioSorce.Stop();
        }
    }
}
