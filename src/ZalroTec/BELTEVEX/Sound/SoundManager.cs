/*
 * The game's sound engine: one looping BGM source with fades, one SE source, and voice players
 * keyed by the caller (a new voice on a key stops the previous one). BGM and SE clips come from
 * Resources; voices from asset bundles registered by path. Update must be called every frame.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ZalroTec.BELTEVEX.Sound {
    /// <summary>
    /// A lazily built singleton whose audio state lives on one GameObject that survives scene
    /// loads.
    /// </summary>
    public class SoundManager
    {
        private static SoundManager _instance;

        private GameObject _gameObject;
        private AudioSource _bgmSource;
        private AudioSource _seSource;
        /// <summary>
        /// Caches each Resources load by path. A path that loads nothing is stored as null and
        /// never loaded again.
        /// </summary>
        private Dictionary<string, AudioClip> _clips = new Dictionary<string, AudioClip>();
        /// <summary>
        /// Voices registered from asset bundles, keyed by path. This same dictionary is handed to
        /// each new VoicePlayer.
        /// </summary>
        private Dictionary<string, AudioClip> _voiceClips = new Dictionary<string, AudioClip>();
        private Dictionary<string, VoicePlayer> _voicePlayers = new Dictionary<string, VoicePlayer>();

        /// <summary>
        /// Null while no BGM is playing. StartFadeOut then skips the fade and ends it at once.
        /// </summary>
        private string _bgmPath;
        /// <summary>
        /// The level a fade-in climbs to. During a fade, SetVolumeBGM changes only this target.
        /// </summary>
        private float _bgmVolume;
        // Fade: the BGM that follows a fade-out (null: stop), and the fade speeds (volume per second).
        private string _nextPath;
        private float _nextVolume;
        private float _fadeOutSpeed;
        private float _fadeInSpeed;
        private bool _fadingOut;
        private bool _fadingIn;

        public static SoundManager GetInstance ()
        {
            // The Unity null check on _gameObject makes a fresh manager if that object was
            // destroyed. The fresh manager has a new GameObject and empty clip caches.
            if ( _instance == null || !_instance._gameObject )
                _instance = new SoundManager();
            return _instance;
        }

        private SoundManager ()
        {
            _gameObject = new GameObject( "SoundManager" );
            Object.DontDestroyOnLoad( _gameObject );
            _bgmSource = _gameObject.AddComponent<AudioSource>();
            _bgmSource.loop = true;
            _seSource = _gameObject.AddComponent<AudioSource>();
        }

        private AudioClip LoadClip ( string path )
        {
            if ( !_clips.ContainsKey( path ) )
                _clips.Add( path, Resources.Load( path, typeof(AudioClip) ) as AudioClip );
            return _clips[path];
        }

        public void PlayBGM ( string path, float volume )
        {
            // A direct play cancels any running fade, so it wins over a fade already in progress.
            _fadingOut = _fadingIn = false;
            _bgmPath = path;
            _bgmVolume = volume;
            _bgmSource.Stop();
            _bgmSource.clip = LoadClip( path );
            _bgmSource.volume = volume;
            _bgmSource.Play();
        }

        // Fades the current BGM out, then fades the new one in up to volume.
        public void FadePlayBGM ( string path, float fadeOutTime, float fadeInTime, float volume )
        {
            _nextPath = path;
            _nextVolume = volume;
            // The fade-in speed comes from the target volume: a volume of 0.8 over 2 seconds rises
            // 0.4 per second.
            _fadeInSpeed = fadeInTime > 0f ? volume / fadeInTime : 0f;
            StartFadeOut( fadeOutTime );
        }

        public void SetVolumeBGM ( float volume )
        {
            _bgmVolume = volume;
            if ( !_fadingOut && !_fadingIn )
                _bgmSource.volume = volume;
        }

        // Stops the BGM, fading it out over fadeTime seconds.
        public void StopBGM ( int fadeTime )
        {
            _nextPath = null;
            StartFadeOut( fadeTime );
        }

        private void StartFadeOut ( float fadeOutTime )
        {
            _fadingIn = false;
            _fadingOut = true;
            // The fade-out speed comes from the current volume, so the fade lasts fadeOutTime
            // whatever the start level. For example, 0.6 over 3 seconds falls 0.2 per second. A
            // zero time, or no BGM playing, ends the fade at once.
            _fadeOutSpeed = fadeOutTime > 0f && _bgmPath != null ? _bgmSource.volume / fadeOutTime : 0f;
            if ( _fadeOutSpeed <= 0f )
                EndFadeOut();
        }

        private void EndFadeOut ()
        {
            _fadingOut = false;
            if ( _nextPath == null )
            {
                _bgmSource.Stop();
                _bgmPath = null;
                return;
            }
            // PlayBGM clears both fade flags and sets the volume, so the fade-in has to be set up
            // after it returns.
            PlayBGM( _nextPath, _nextVolume );
            _nextPath = null;
            if ( _fadeInSpeed > 0f )
            {
                _bgmSource.volume = 0f;
                _fadingIn = true;
            }
        }

        public void PlaySE ( string path, float volume )
        {
            // Only one sound effect plays at a time; a new one cuts off the previous one.
            _seSource.Stop();
            _seSource.clip = LoadClip( path );
            _seSource.volume = volume;
            _seSource.Play();
        }

        // Makes a voice loaded from an asset bundle known under its path.
        public void RegisterAssetBundleVoice ( string path, Object clip )
        {
            _voiceClips[path] = clip as AudioClip;
        }

        public void PlayVoice ( string key, string path, float volume )
        {
            VoicePlayer player;
            // A key already in use reuses its player, stopping that key's voice before loading the
            // new path.
            if ( _voicePlayers.TryGetValue( key, out player ) )
            {
                player.StopVoice();
                player.Load( path );
            }
            else
            {
                player = new VoicePlayer( path, _voiceClips );
                _voicePlayers.Add( key, player );
            }
            player.SetVolume( volume );
            player.PlayVoice();
        }

        public void Update ()
        {
            float dt = Time.deltaTime;
            if ( _fadingOut )
            {
                // The volume drops by speed times frame time; at 0.2 per second and 0.016 s, that
                // is 0.0032 per frame.
                _bgmSource.volume -= _fadeOutSpeed * dt;
                if ( _bgmSource.volume <= 0f )
                    EndFadeOut();
            }
            else if ( _fadingIn )
            {
                _bgmSource.volume += _fadeInSpeed * dt;
                if ( _bgmSource.volume >= _bgmVolume )
                {
                    _bgmSource.volume = _bgmVolume;
                    _fadingIn = false;
                }
            }

            // Voices that have ended free their key.
            foreach ( KeyValuePair<string, VoicePlayer> voice in new List<KeyValuePair<string, VoicePlayer>>( _voicePlayers ) )
            {
                voice.Value.Update( dt );
                if ( !voice.Value.IsPlaying() )
                {
                    // The ended voice's GameObject is destroyed before its key is freed, so a
                    // later voice on that key gets a new player.
                    if ( voice.Value.GetAudioSource() != null )
                        Object.Destroy( voice.Value.GetAudioSource().gameObject );
                    _voicePlayers.Remove( voice.Key );
                }
            }
        }
    }
}
