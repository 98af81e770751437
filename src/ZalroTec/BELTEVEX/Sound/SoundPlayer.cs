/*
 * Base of the sound players: one AudioSource on its own GameObject, made by the subclass when it
 * first loads a clip.
 */
using UnityEngine;

namespace ZalroTec.BELTEVEX.Sound {
    public class SoundPlayer
    {
        protected GameObject _gameObject;
        protected AudioSource _audioSource;

        public SoundPlayer(){}

        public bool IsPlaying ()
        {
            return _audioSource != null && _audioSource.isPlaying;
        }

        public AudioSource GetAudioSource ()
        {
            return _audioSource;
        }
    }
}
