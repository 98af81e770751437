/*
 * Plays one voice clip through an AudioSource using a small state machine. Wait, Playing and Pause
 * objects receive the play, pause and stop requests and replace themselves through ChangeState.
 * Clips are looked up in a dictionary handed in by the caller and loaded from Resources on a miss,
 * so players built with the same dictionary reuse clips. Load must succeed before any control call
 * has an effect, because every public call is skipped while the AudioSource is null.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ZalroTec.BELTEVEX.Sound {
    public class VoicePlayer : SoundPlayer
    {
        /// <summary>
        /// The base state ignores every request. Subclasses override only the transitions allowed
        /// from that state, so for example pausing while in Wait does nothing.
        /// </summary>
        private class VoiceState
        {
            protected VoicePlayer _voicePlayer;
            public VoiceState ( VoicePlayer voicePlayer ){ _voicePlayer = voicePlayer; }
            public virtual void PlayVoice (){}
            public virtual void PauseVoice (){}
            public virtual void StopVoice(){}
            public virtual void Update ( float dt ){}
        }

        private class Wait : VoiceState
        {
            public Wait ( VoicePlayer voicePlayer ) : base( voicePlayer ){}

            public override void PlayVoice ()
            {
                _voicePlayer.ChangeState( new Playing( _voicePlayer ) );
            }
        }

        private class Playing : VoiceState
        {
            public Playing ( VoicePlayer voicePlayer ) : base( voicePlayer ) 
            {
                // Playback starts only if it is not already running, so entering Playing never
                // restarts a clip that is already playing.
                if(!_voicePlayer.IsPlaying())
                    _voicePlayer.GetAudioSource().Play();
            }
            public override void PauseVoice ()
            {
                // Pause keeps this same Playing instance, so resuming can return to it without
                // running the constructor again.
                _voicePlayer.ChangeState( new Pause( _voicePlayer, this ) );
            }

            public override void StopVoice ()
            {
                _voicePlayer.GetAudioSource().Stop();
                _voicePlayer.ChangeState( new Wait( _voicePlayer ) );
            }
        }
        private class Pause : VoiceState
        {
            private VoiceState _preState;
            public Pause ( VoicePlayer voicePlayer, VoiceState preState ) : base( voicePlayer )
            {
                _preState = preState;
                _voicePlayer.GetAudioSource().Pause();
            }
            public override void StopVoice ()
            {
                _voicePlayer.GetAudioSource().Stop();
                _voicePlayer.ChangeState( new Wait( _voicePlayer ) );
            }
            public override void PlayVoice ()
            {
                // This returns to the saved Playing state and resumes the paused AudioSource. A
                // second PauseVoice while paused does nothing, because Pause does not override it.
                _voicePlayer.ChangeState( _preState );
                _voicePlayer.GetAudioSource().Play();
            }

        }

        //--------------------------------------------------

        VoiceState _state;
        Dictionary<string, AudioClip> _audioClips;
        public VoicePlayer(){ _audioClips = new Dictionary<string, AudioClip>(); }
        public VoicePlayer ( string filePath, Dictionary<string, AudioClip> audioClips ) 
        {
            _audioClips = audioClips;
            Load ( filePath );
        }
        public void Load ( string filePath )
        {
            AudioClip clip;
            // A clip missing from Resources is cached as null, so later loads of the same path
            // skip Resources.Load and log the not-found message again.
            if(!_audioClips.ContainsKey(filePath))
            {
                clip = (AudioClip)Resources.Load(filePath);
                _audioClips.Add(filePath, clip);
            }
            else
            {
                clip = _audioClips[filePath];
            }
            if ( clip != null )
            {
                // The GameObject and AudioSource are created once and reused, so loading another
                // path only swaps the clip.
                if ( !_gameObject )
                {
                    //音管理用オブジェクト作成
                    _gameObject = new GameObject ( "VoicePlayer" );
                    if ( Camera.main != null )
                        _gameObject.transform.position = Camera.main.transform.position;
                    _audioSource = _gameObject.AddComponent<AudioSource> ();
                }

                //音をセット
                _audioSource.clip = clip;
                // Every successful load resets the state to Wait, even if something was playing or
                // paused.
                _state = new Wait( this );
            }
            else
            {
                Debug.Log("Voice: " + filePath + " is not found.");
            }
        }
        public void Update ( float dt )
        {
            if ( _audioSource != null )
                _state.Update ( dt );
        }
        public void	PlayVoice ()
        {
            if ( _audioSource != null )
                _state.PlayVoice ();
        }
        public void	PauseVoice ()
        {
            if ( _audioSource != null )
                _state.PauseVoice ();
        }
        public void	StopVoice()
        {
            if ( _audioSource != null )
                _state.StopVoice ();
        }
        public float GetVolume ()
        {
            if ( _audioSource != null )
                return _audioSource.volume;
            return 0f;
        }
        public void SetVolume ( float volume )
        {
            if ( _audioSource != null )
                _audioSource.volume = volume;
        }
        void ChangeState( VoiceState state ){ _state = state; }
    }
}
