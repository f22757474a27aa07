/*
 * Runs the game's background music, ambient loops and sound effects through a Unity AudioMixer, in
 * answer to uFrame commands and game events. Music is kept in four layers: Menu, Level, Event and
 * Entry. Each layer holds an optional main BGM clip and a list of ambient clips with random replay
 * delays, and the highest layer with any content (Entry, then Event, then Level, then Menu) is the
 * one heard. Tables read from GameDataEditor data at kernel load map play-point names to resource
 * files. SetMusic and ClearMusic change a layer and raise _needRefresh; a later refresh or fade-in
 * coroutine then mutes through a snapshot, restarts playback and fades back in, with the
 * coroutines coordinating only through shared loading and fading flags. Sound effects are loaded
 * on first use and cached by name, and UI depth pushes and pops switch between the UI and default
 * mixer snapshots.
 */
using UnityEngine;
using UnityEngine.Audio;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using PixelCrushers.DialogueSystem;
using UniRx;
using uFrame.Kernel;


namespace Welravia
{
    public class GameSoundService : GameSoundServiceBase
    {
        /// <summary>
        /// One ambient entry for a play point, read from the Sound_EnvBGM schema: a resource name
        /// under SFX/ and the minimum and maximum seconds between replays.
        /// </summary>
        private struct EnvBGM
        {
            public string fileName;
            public float loopDelayMin;
            public float loopDelayMax;
        }

        /// <summary>
        /// KernelLoaded takes the first match of BGM/MainBGM, BGM/EnvBGM, SFX/DirectionSFX and
        /// SFX/UI from this mixer. If a group is missing, FindMatchingGroups returns an empty array
        /// and indexing it throws.
        /// </summary>
        public AudioMixer mixer;

        [HideInInspector]
        public bool setVolumeEnd = true;

        /// <summary>
        /// Music fades and UI dimming are both done by snapshot transitions, not by AudioSource
        /// volume. FadeIn and UIDisplayOff target defaultSnapshot, FadeOut targets muteSnapshot,
        /// and UIDisplayOn targets onUISnapshot, so whichever transition started last decides the
        /// mixer state.
        /// </summary>
        public AudioMixerSnapshot defaultSnapshot;
        public AudioMixerSnapshot muteSnapshot;
        public AudioMixerSnapshot onUISnapshot;
        /// <summary>
        /// Set true when Play started a layer and false after StopAllBGM. RefreshMusicSequence
        /// reads it to choose between a timed fade-out and an instant mute.
        /// </summary>
        private bool _isPlaying;
        [SerializeField]
        private bool _needRefresh;
        /// <summary>
        /// Each loading flag is true only while its load call runs. The fade and refresh sequences
        /// wait on both flags before calling Play.
        /// </summary>
        private bool _bgmLoading;
        private bool _envBgmLoading;

        private AudioSource _bgmSource;
        private AudioSource _envBGMSource;
        private AudioSource _soundEffectSource;
        private AudioSource _uiEffectSource;

        /// <summary>
        /// Per-layer state. A null main clip means the layer has no main BGM. Each clip list is
        /// paired index-for-index with an info list whose Vector2 holds x as the minimum delay and
        /// y as the maximum delay in seconds.
        /// </summary>
        [SerializeField]
        private AudioClip _menuBGMClip;
        private List<AudioClip> _menuEnvBGMClipList;
        private List<Vector2> _menuEnvBGMInfoList;

        [SerializeField]
        private AudioClip _levelBGMClip;
        private List<AudioClip> _levelEnvBGMClipList;
        private List<Vector2> _levelEnvBGMInfoList;

        [SerializeField]
        private AudioClip _eventBGMClip;
        private List<AudioClip> _eventEnvBGMClipList;
        private List<Vector2> _eventEnvBGMInfoList;

        [SerializeField]
        private AudioClip _entryBGMClip;
        private List<AudioClip> _entryEnvBGMClipList;
        private List<Vector2> _entryEnvBGMInfoList;

        /// <summary>
        /// Durations in seconds, used when the level start and level end events trigger fades on
        /// their own.
        /// </summary>
        public const float DEFAULT_FADE_IN_DURATION = 1f;
        public const float DEFAULT_FADE_OUT_DURATION = 1.5f;

        /// <summary>
        /// Each flag stops a second sequence of the same kind from starting, and lets the opposite
        /// sequence and any refresh wait until it finishes.
        /// </summary>
        private bool _isFadingIn;
        private bool _isFadingOut;

        /// <summary>
        /// Only one refresh sequence is tracked; a new refresh request stops the one stored here.
        /// </summary>
        private Coroutine _refreshMusicCoroutine;
        /// <summary>
        /// Holds one player coroutine per ambient clip of the audible layer. It starts with five
        /// slots, grows in PlayEnvBGM when a layer has more clips, and is never shrunk.
        /// </summary>
        private Coroutine[] _envBGMPlayerCoroutine;

        /// <summary>
        /// Maps a play point to one BGM file name, with duplicates rejected at load. The ambient
        /// table maps a play point to every entry that shares it.
        /// </summary>
        private Dictionary<string, string> _bgmFileDict;
        private Dictionary<string, List<EnvBGM>> _envBGMFileDict;

        /// <summary>
        /// Keyed by the effect name without its "SE_" prefix. Only clips that loaded successfully
        /// are added.
        /// </summary>
        private Dictionary<string, AudioClip> _sfxCacheDict;

        /// <summary>
        /// Shared buffer for building resource paths; every use clears it first.
        /// </summary>
        private StringBuilder _sb;
        /// <summary>
        /// Net count of UI push events minus all other depth changes. It is not clamped at zero.
        /// </summary>
        private int _uiDepthCount;

        /// <summary>
        /// A quest-type conversation ending clears the Entry layer, and level start and end set or
        /// clear layers and fade. Each subscription is disposed together with the service.
        /// </summary>
        public override void Setup()
        {
            base.Setup();

            OnEvent<ConversationEvent>()
                .Where(a => a.State == ConversationEventState.End)
                .Where(a => a.ConversationType == ConversationType.Quest)
                .Subscribe(OnQuestEnd)
                .DisposeWith(this);

            OnEvent<LevelStartReadyEvent>()
                .Subscribe(OnLevelStartReady)
                .DisposeWith(this);

            OnEvent<LevelEndReadyEvent>()
                .Subscribe(OnLevelEndReady)
                .DisposeWith(this);

            OnEvent<UIDepthChangedEvent>()
                .Subscribe(OnUIDepthChangedEvent)
                .DisposeWith(this);
        }

        /// <summary>
        /// Creates the four audio sources, the per-layer lists and the lookup tables that every
        /// command handler uses, then loads the play-point tables.
        /// </summary>
        public override void KernelLoaded()
        {
            base.KernelLoaded();
            _sb = new StringBuilder();

            _bgmSource = gameObject.AddComponent<AudioSource>();
            _bgmSource.outputAudioMixerGroup = mixer.FindMatchingGroups("BGM/MainBGM")[0];
            // Only the main BGM source loops. Ambient clips are replayed by EnvBGMPlayer
            // coroutines through PlayOneShot on their own source.
            _bgmSource.loop = true;

            _envBGMSource = gameObject.AddComponent<AudioSource>();
            _envBGMSource.outputAudioMixerGroup = mixer.FindMatchingGroups("BGM/EnvBGM")[0];

            _soundEffectSource = gameObject.AddComponent<AudioSource>();
            _soundEffectSource.outputAudioMixerGroup = mixer.FindMatchingGroups("SFX/DirectionSFX")[0];

            _uiEffectSource = gameObject.AddComponent<AudioSource>();
            _uiEffectSource.outputAudioMixerGroup = mixer.FindMatchingGroups("SFX/UI")[0];


            _menuEnvBGMClipList = new List<AudioClip>();
            _levelEnvBGMClipList = new List<AudioClip>();
            _eventEnvBGMClipList = new List<AudioClip>();
            _entryEnvBGMClipList = new List<AudioClip>();
            _menuEnvBGMInfoList = new List<Vector2>();
            _levelEnvBGMInfoList = new List<Vector2>();
            _eventEnvBGMInfoList = new List<Vector2>();
            _entryEnvBGMInfoList = new List<Vector2>();

            // Five slots to start with; PlayEnvBGM resizes the array when a layer has more ambient
            // clips.
            _envBGMPlayerCoroutine = new Coroutine[5];

            for (var i = 0; i < _envBGMPlayerCoroutine.Length; ++i)
            {
                _envBGMPlayerCoroutine[i] = null;
            }

            _bgmFileDict = new Dictionary<string, string>();
            _envBGMFileDict = new Dictionary<string, List<EnvBGM>>();
            _sfxCacheDict = new Dictionary<string, AudioClip>();

            // Load Sound
            LoadSoundData();

            _isPlaying = false;
            _needRefresh = false;

            _bgmLoading = false;
            _envBgmLoading = false;
        }



        /// <summary>
        /// Rebuilds both play-point tables from game data, clearing them first. Clips already
        /// loaded into layers are left as they are.
        /// </summary>
        public void LoadSoundData()
        {
            LoadBGMData();
            LoadEnvBGMData();
        }

        private void LoadBGMData()
        {
            _bgmFileDict.Clear();

            List<string> keys;
            GameDataEditor.GDEDataManager.GetAllDataKeysBySchema(GameDataEditor.GDESchemaKeys.Sound_BGM, out keys);

            // Entries with an empty play point are skipped, and for a repeated play point the
            // first entry wins while later ones are logged as errors.
            for (var i = 0; i < keys.Count; ++i)
            {
                GameDataEditor.GDESound_BGMData data = new GameDataEditor.GDESound_BGMData(keys[i]);

                if (string.IsNullOrEmpty(data.playPoint))
                {
                    UnityEngine.Debug.LogError("data.playPoint is null or empty");
                    continue;
                }

                if (_bgmFileDict.ContainsKey(data.playPoint))
                {
                    UnityEngine.Debug.LogError("same key exists : " + data.playPoint);
                    continue;
                }

                // The sound name is stored unchecked; SetBGM treats the value "Empty" as no music.
                _bgmFileDict.Add(data.playPoint, data.soundName);
            }

            UnityEngine.Debug.Log("Loaded BGM Data");
        }

        /// <summary>
        /// Unlike BGM, repeated play points are not rejected here: every entry is appended to that
        /// play point's list, so one play point can drive several ambient loops.
        /// </summary>
        private void LoadEnvBGMData()
        {
            _envBGMFileDict.Clear();

            List<string> keys;
            GameDataEditor.GDEDataManager.GetAllDataKeysBySchema(GameDataEditor.GDESchemaKeys.Sound_EnvBGM, out keys);

            for (var i = 0; i < keys.Count; ++i)
            {
                GameDataEditor.GDESound_EnvBGMData data = new GameDataEditor.GDESound_EnvBGMData(keys[i]);

                var env = new EnvBGM();
                env.fileName = data.soundName;
                env.loopDelayMin = data.loopDelayMin;
                env.loopDelayMax = data.loopDelayMax;

                if (_envBGMFileDict.ContainsKey(data.playPoint))
                {
                    _envBGMFileDict[data.playPoint].Add(env);
                }
                else
                {
                    _envBGMFileDict.Add(data.playPoint, new List<EnvBGM>());
                    _envBGMFileDict[data.playPoint].Add(env);
                }
            }

            UnityEngine.Debug.Log("Loaded EnvBGM Data");
        }

        /// <summary>
        /// Resources.Load is synchronous, so _bgmLoading (set by SetBGM) is cleared as soon as this
        /// returns. A missing resource yields a null clip, which leaves the layer without main BGM.
        /// A layer value outside the four cases discards the clip.
        /// </summary>
        private void LoadBgm(string path, SoundLayer layer)
        {
            AudioClip clip = Resources.Load<AudioClip>(path);
            switch (layer)
            {
                case SoundLayer.Menu:
                    _menuBGMClip = clip;
                    break;
                case SoundLayer.Level:
                    _levelBGMClip = clip;
                    break;
                case SoundLayer.Event:
                    _eventBGMClip = clip;
                    break;
                case SoundLayer.Entry:
                    _entryBGMClip = clip;
                    break;
            }

            _bgmLoading = false;
        }

        /// <summary>
        /// Fills the layer's own lists in place, after clearing them, and skips "Empty" entries so
        /// both lists stay index-aligned. A clip that fails to load is still added as null. For
        /// example, entries rain(5,10), Empty and birds(0,0) give two clips with delays (5,10) and
        /// (0,0).
        /// </summary>
        private void LoadEnvBgm(List<EnvBGM> pathList, List<AudioClip> audioClipList, List<Vector2> audioClipDelayList)
        {
            audioClipList.Clear();
            audioClipDelayList.Clear();

            for (var i = 0; i < pathList.Count; ++i)
            {
                EnvBGM data = pathList[i];
                if (data.fileName == "Empty")
                {
                    continue;
                }

                string path = _sb.Clear().Append("SFX/").Append(data.fileName).ToString();
                AudioClip clip = Resources.Load<AudioClip>(path);
                audioClipList.Add(clip);
                audioClipDelayList.Add(new Vector2(data.loopDelayMin, data.loopDelayMax));
            }

            _envBgmLoading = false;
        }

        /// <summary>
        /// Maps a 0–10 setting to decibels through the fourth root. Setting 10 gives 1.0 and 0 dB,
        /// setting 5 gives 0.841 and about −12.7 dB, setting 1 gives 0.562 and about −35 dB, and
        /// setting 0 gives −80 dB. The channel name is an exposed mixer parameter.
        /// </summary>
        private void SetVolume(string channelName, float volume, float duration)
        {
            // 0 ~ 10
            volume = Mathf.Clamp(volume, 0, 10);

            // [0, 1] 
            volume = Mathf.Sqrt(Mathf.Sqrt(volume / 10.0f));

            // 최대값(0dB) 최소값(-80dB)

            float calcVolume = -80f + (volume * 80f);
            UnityEngine.Debug.Log(calcVolume);

            // A duration below float.Epsilon (zero or negative) applies the value at once;
            // anything longer hands the change to the coroutine.
            if (duration < float.Epsilon)
            {
                bool result = mixer.SetFloat(channelName, calcVolume);

                if (!result)
                {
                    UnityEngine.Debug.LogError("no such channalName or parameter controlled by other side");
                    return;
                }
            }
            else
            {
                setVolumeEnd = false;
                StartCoroutine(SetVolumeWithDuration(channelName, calcVolume, duration));
            }
        }

        /// <summary>
        /// Moves the exposed parameter from its current value to the target over the duration, once
        /// per frame with SmoothStep. The last step reaches t ≥ 1, which SmoothStep clamps to
        /// exactly the target.
        /// </summary>
        private IEnumerator SetVolumeWithDuration(string channelName, float volume, float duration)
        {
            float elapsed = 0.0f;

            float from;
            // GetFloat returns false for an unknown parameter, in which case the change ends at
            // once with setVolumeEnd restored.
            bool result = mixer.GetFloat(channelName, out from);
            float to = volume;

            if (!result)
            {
                UnityEngine.Debug.LogError("no such channalName or parameter controlled by other side");
                setVolumeEnd = true;
                yield break;
            }

            while (elapsed < duration)
            {
                elapsed += Time.deltaTime;
                float value = Mathf.SmoothStep(from, to, elapsed / duration);
                mixer.SetFloat(channelName, value);
                yield return null;
            }

            setVolumeEnd = true;
        }

        /// <summary>
        /// _isFadingOut is raised before waiting, so a fade-in or refresh started meanwhile waits
        /// for this sequence. The sequence waits out any fade-in, transitions to the mute snapshot,
        /// stops both BGM sources and every ambient coroutine, and then runs EndAction. Layer
        /// contents are kept, so a later fade-in replays the same music.
        /// </summary>
        private IEnumerator FadeOutMusicSequence(FadeOutMusicCommand cmd)
        {
            UnityEngine.Debug.Log("FadeOut Music");

            _isFadingOut = true;

            while (_isFadingIn)
            {
                yield return null;
            }
            FadeOut(cmd.FadeOutDuration);
            yield return new WaitForSeconds(cmd.FadeOutDuration);

            StopAllBGM();

            _isFadingOut = false;

            if (cmd.EndAction != null)
            {
                cmd.EndAction();
            }
        }

        /// <summary>
        /// Waits for pending loads and any fade-out to end. Play then selects the highest non-empty
        /// layer, the default snapshot is restored over the duration, and _needRefresh is cleared
        /// because the layers now match what is heard.
        /// </summary>
        private IEnumerator FadeInMusicSequence(FadeInMusicCommand cmd)
        {
            UnityEngine.Debug.Log("FadeIn Music");

            _isFadingIn = true;

            while (_bgmLoading)
            {
                yield return null;
            }

            while (_envBgmLoading)
            {
                yield return null;
            }

            while (_isFadingOut)
            {
                yield return null;
            }

            Play();
            FadeIn(cmd.FadeInDuration);
            yield return new WaitForSeconds(cmd.FadeInDuration);
            _needRefresh = false;

            _isFadingIn = false;

            if (cmd.EndAction != null)
            {
                cmd.EndAction();
            }
        }

        /// <summary>
        /// Waits for all loading and fading to finish, then checks _needRefresh again, since a
        /// fade-in may have cleared it meanwhile. If music is playing it fades out over
        /// FadeOutDuration and stops. Otherwise it mutes almost instantly, so the new music starts
        /// silent and fades in. EndAction runs whether or not anything changed.
        /// </summary>
        private IEnumerator RefreshMusicSequence(RefreshMusicCommand cmd)
        {
            UnityEngine.Debug.LogFormat("_bgmLoading : {0}, _envBgmLoading : {1}", _bgmLoading, _envBgmLoading);
            while (_bgmLoading)
            {
                yield return null;
            }

            while (_envBgmLoading)
            {
                yield return null;
            }

            while (_isFadingOut)
            {
                yield return null;
            }

            while (_isFadingIn)
            {
                yield return null;
            }

            UnityEngine.Debug.LogFormat("needRefresh : {0}, isPlaying : {1}", _needRefresh, _isPlaying);
            if (_needRefresh)
            {
                if (_isPlaying)
                {
                    FadeOut(cmd.FadeOutDuration);
                    yield return new WaitForSeconds(cmd.FadeOutDuration);
                    StopAllBGM();
                }
                else
                {
                    FadeOut(float.Epsilon);
                    yield return new WaitForSeconds(float.Epsilon);
                }

                Play();

                FadeIn(cmd.FadeInDuration);
                yield return new WaitForSeconds(cmd.FadeInDuration);
                _needRefresh = false;
            }
            
            _refreshMusicCoroutine = null;
            if (cmd.EndAction!=null)
            {
                cmd.EndAction();
            }
        }

        /// <summary>
        /// PlayBGM and PlayEnvBGM apply the same layer conditions, so they succeed or fail
        /// together. When every layer is empty, everything is stopped and _isPlaying stays false.
        /// </summary>
        private void Play()
        {
            UnityEngine.Debug.Log("Play");
            bool bgmPlaySuccess = PlayBGM();
            bool evnBGMPlaySuccess = PlayEnvBGM();

            UnityEngine.Debug.LogFormat("bgmPlaySuccess : {0}, evnBGMPlaySuccess : {1}", bgmPlaySuccess, evnBGMPlaySuccess);
            if (bgmPlaySuccess || evnBGMPlaySuccess)
            {
                _isPlaying = true;
            }
            else
            {
                StopAllBGM();
            }
        }

        /// <summary>
        /// A layer counts as active when it has a main clip or any ambient clip. A higher layer
        /// with only ambient sound therefore sets a null clip here and silences lower main BGM. For
        /// example, a Level main clip plus an Event layer holding only ambient clips gives
        /// _bgmSource.clip = null.
        /// </summary>
        private bool PlayBGM()
        {
            if (_entryBGMClip != null || _entryEnvBGMClipList.Count > 0)
            {
                _bgmSource.clip = _entryBGMClip;
            }
            else if (_eventBGMClip != null || _eventEnvBGMClipList.Count > 0)
            {
                _bgmSource.clip = _eventBGMClip;
            }
            else if (_levelBGMClip != null || _levelEnvBGMClipList.Count > 0)
            {
                _bgmSource.clip = _levelBGMClip;
            }
            else if (_menuBGMClip != null || _menuEnvBGMClipList.Count > 0)
            {
                _bgmSource.clip = _menuBGMClip;
            }
            else
            {
                return false;
            }

            _bgmSource.Play();
            return true;
        }

        /// <summary>
        /// Uses the same priority as PlayBGM and takes the chosen layer's own lists, not copies.
        /// The two lists allocated first are replaced in every branch that continues. Old players
        /// are stopped before new ones start, so the loops never double up; a layer with 7 clips
        /// resizes the array to 7.
        /// </summary>
        private bool PlayEnvBGM()
        {
            List<AudioClip> envBGMClipList = new List<AudioClip>();
            List<Vector2> envBGMInfoList = new List<Vector2>();

            if (_entryBGMClip != null || _entryEnvBGMClipList.Count > 0)
            {
                envBGMClipList = _entryEnvBGMClipList;
                envBGMInfoList = _entryEnvBGMInfoList;
            }
            else if (_eventBGMClip != null || _eventEnvBGMClipList.Count > 0)
            {
                envBGMClipList = _eventEnvBGMClipList;
                envBGMInfoList = _eventEnvBGMInfoList;
            }
            else if (_levelBGMClip != null || _levelEnvBGMClipList.Count > 0)
            {
                envBGMClipList = _levelEnvBGMClipList;
                envBGMInfoList = _levelEnvBGMInfoList;
            }
            else if (_menuBGMClip != null || _menuEnvBGMClipList.Count > 0)
            {
                envBGMClipList = _menuEnvBGMClipList;
                envBGMInfoList = _menuEnvBGMInfoList;
            }
            else
            {
                return false;
            }
            for (var i = 0; i < _envBGMPlayerCoroutine.Length; ++i)
            {
                if (_envBGMPlayerCoroutine[i] != null)
                {
                    StopCoroutine(_envBGMPlayerCoroutine[i]);
                }

                _envBGMPlayerCoroutine[i] = null;
            }

            if (_envBGMPlayerCoroutine.Length < envBGMClipList.Count)
            {
                System.Array.Resize(ref _envBGMPlayerCoroutine, envBGMClipList.Count);
            }

            for (var i = 0; i < envBGMClipList.Count; ++i)
            {
                _envBGMPlayerCoroutine[i] = StartCoroutine(EnvBGMPlayer(envBGMClipList[i], envBGMInfoList[i]));
            }
            return true;
        }

        /// <summary>
        /// A (0,0) delay range means this clip is never played. Otherwise the clip first plays
        /// after one random delay in [min, max], not immediately, and then repeats until PlayEnvBGM
        /// or StopEnvBGM stops the coroutine. All clips share _envBGMSource.
        /// </summary>
        private IEnumerator EnvBGMPlayer(AudioClip clip, Vector2 randomRange)
        {
            if (randomRange[0] == 0f && randomRange[1] == 0f)
            {
                yield break;
            }
            while (true)
            {
                yield return new WaitForSeconds(Random.Range(randomRange[0], randomRange[1]));
                _envBGMSource.PlayOneShot(clip);
            }
        }

        /// <summary>
        /// Stops sound and clears _isPlaying but keeps layer contents, so Play can restart the same
        /// music.
        /// </summary>
        private void StopAllBGM()
        {
            StopBGM();
            StopEnvBGM();
            _isPlaying = false;
        }

        private void StopBGM()
        {
            _bgmSource.Stop();
        }

        /// <summary>
        /// Every player coroutine is stopped and its slot nulled, while the array keeps its length.
        /// </summary>
        private void StopEnvBGM()
        {
            _envBGMSource.Stop();
            for (var i = 0; i < _envBGMPlayerCoroutine.Length; ++i)
            {
                if (_envBGMPlayerCoroutine[i] != null)
                {
                    StopCoroutine(_envBGMPlayerCoroutine[i]);
                    _envBGMPlayerCoroutine[i] = null;
                }
            }
        }


        /// <summary>
        /// On a cache miss, reads the GameDataEditor record "SE_" + name (so "Click" reads
        /// "SE_Click"), loads SFX/&lt;soundName&gt;, and caches it on success. Failed loads are not
        /// cached, so each later request for that name retries the load and logs the warning again.
        /// </summary>
        private bool DoesSoundEffectExist(string soundName)
        {
            if (_sfxCacheDict.ContainsKey(soundName))
            {
                return true;
            }

            UnityEngine.Debug.Log("Sound Load From GDE data.");
            var data = new GameDataEditor.GDESound_EffectData("SE_" + soundName);
            if (data != null)
            {
                string path = _sb.Clear().Append("SFX/").Append(data.soundName).ToString();
                AudioClip clip = Resources.Load<AudioClip>(path);
                if (clip != null)
                {
                    _sfxCacheDict.Add(soundName, clip);
                    return true;
                }
                UnityEngine.Debug.LogWarning("Sound load Error : fail to load AudioClip. soundName : " + soundName);
                return false;
            }
            UnityEngine.Debug.LogWarning("Sound load Error : fail to load GDE data. soundName : " + soundName);
            return false;
        }

        /// <summary>
        /// Effects go to the DirectionSFX group source. A name that cannot be loaded plays nothing
        /// beyond the warning logged during lookup.
        /// </summary>
        private void PlaySoundEffect(string soundName)
        {
            if (DoesSoundEffectExist(soundName))
            {
                _soundEffectSource.PlayOneShot(_sfxCacheDict[soundName]);
                UnityEngine.Debug.Log("played sound effect : " + soundName);
                return;
            }
        }

        /// <summary>
        /// Same lookup and cache as PlaySoundEffect, but plays on the source routed to the SFX/UI
        /// mixer group.
        /// </summary>
        private void PlayUISoundEffect(string soundName)
        {
            if (DoesSoundEffectExist(soundName))
            {
                _uiEffectSource.PlayOneShot(_sfxCacheDict[soundName]);
                UnityEngine.Debug.Log("played ui sound effect : " + soundName);
                return;
            }
        }

        private void StopSoundEffect()
        {
            _soundEffectSource.Stop();
        }


        /// <summary>
        /// Both UI transitions take 0.5 seconds and target the same snapshots as the music fades,
        /// so opening or closing UI can override a fade in progress.
        /// </summary>
        private void UIDisplayOn()
        {
            onUISnapshot.TransitionTo(0.5f);
        }

        private void UIDisplayOff()
        {
            defaultSnapshot.TransitionTo(0.5f);
        }

        /// <summary>
        /// TransitionTo takes its time in seconds; refresh passes float.Epsilon to mute effectively
        /// at once.
        /// </summary>
        private void FadeOut(float duration)
        {
            UnityEngine.Debug.Log("fade out : " + duration);
            muteSnapshot.TransitionTo(duration);
        }

        private void FadeIn(float duration)
        {
            UnityEngine.Debug.Log("fade in : " + duration);
            defaultSnapshot.TransitionTo(duration);
        }

        /// <summary>
        /// Picks the LevelMusicSetting keys whose second '_'-separated part equals the level name;
        /// a key such as X_Forest_1 matches "Forest". Each record's Lua condition is evaluated, and
        /// the last true one in key order wins. With no match it returns null, which SetMusic
        /// ignores with a warning.
        /// </summary>
        private string GetLevelPlayPoint(string levelName)
        {
            string playPoint = null;
            List<string> keys;
            GameDataEditor.GDEDataManager.GetAllDataKeysBySchema(GameDataEditor.GDESchemaKeys.LevelMusicSetting, out keys);
            keys = keys.FindAll((key) => string.Equals(key.Split('_')[1], levelName));
            for (var i = 0; i < keys.Count; ++i)
            {
                UnityEngine.Debug.Log("key : " + keys[i], gameObject);
                var data = new GameDataEditor.GDELevelMusicSettingData(keys[i]);
                if (Lua.IsTrue(data.condition))
                {
                    UnityEngine.Debug.Log("condition : " + data.condition, gameObject);
                    playPoint = data.playPoint;
                }
            }

            return playPoint;
        }

        /// <summary>
        /// Reads the quest name from the Lua variable CurQuestMainName, then reads that quest's
        /// LastEventMusicPlayPoint field; an empty result leaves the Event layer unchanged.
        /// </summary>
        private string GetLastSavedEventMusicPlayPoint()
        {
            var result = DialogueLua.GetVariable("CurQuestMainName");
            string questName = result.AsString;

            return DialogueLua.GetQuestField(questName, "LastEventMusicPlayPoint").AsString;
        }

        /// <summary>
        /// Only loads clips into the layer; what is heard changes at the next refresh or fade-in. A
        /// null or empty play point leaves the layer and _needRefresh untouched. Any other play
        /// point always requests a refresh, even if it names the music already playing.
        /// </summary>
        private void SetMusic(string playPoint, SoundLayer soundLayer)
        {
            UnityEngine.Debug.LogFormat("playPoint : {0}, soundLayer : {1}", playPoint, soundLayer);
            if (string.IsNullOrEmpty(playPoint))
            {
                UnityEngine.Debug.LogWarning("playPoint is null or empty. please check again");
                return;
            }

            SetBGM(playPoint, soundLayer);
            SetEnvBGM(playPoint, soundLayer);

            _needRefresh = true;
        }

        /// <summary>
        /// Clears the layer's main clip first, so a play point with no BGM entry, or one whose file
        /// is "Empty", leaves the layer without main BGM. A layer outside the four cases returns
        /// with nothing changed.
        /// </summary>
        private void SetBGM(string playPoint, SoundLayer soundLayer)
        {
            switch (soundLayer)
            {
                case SoundLayer.Menu:
                    _menuBGMClip = null;
                    break;
                case SoundLayer.Level:
                    _levelBGMClip = null;
                    break;
                case SoundLayer.Event:
                    _eventBGMClip = null;
                    break;
                case SoundLayer.Entry:
                    _entryBGMClip = null;
                    break;
                default:
                    return;
            }

            if (_bgmFileDict.ContainsKey(playPoint))
            {
                if (_bgmFileDict[playPoint] == "Empty")
                {
                    return;
                }

                string path = _sb.Clear().Append("BGM/").Append(_bgmFileDict[playPoint]).ToString();
                // The flag brackets the synchronous load; LoadBgm clears it.
                _bgmLoading = true;
                LoadBgm(path, soundLayer);
            }
        }

        /// <summary>
        /// A play point present in the table replaces the layer's ambient lists, which may leave
        /// them empty if every entry is "Empty". A play point absent from the table clears them
        /// through ClearEnvBGM instead.
        /// </summary>
        private void SetEnvBGM(string playPoint, SoundLayer soundLayer)
        {
            if (_envBGMFileDict.ContainsKey(playPoint))
            {
                List<AudioClip> clipList;
                List<Vector2> infoList;
                switch (soundLayer)
                {
                    case SoundLayer.Menu:
                        clipList = _menuEnvBGMClipList;
                        infoList = _menuEnvBGMInfoList;
                        break;
                    case SoundLayer.Level:
                        clipList = _levelEnvBGMClipList;
                        infoList = _levelEnvBGMInfoList;
                        break;
                    case SoundLayer.Event:
                        clipList = _eventEnvBGMClipList;
                        infoList = _eventEnvBGMInfoList;
                        break;
                    case SoundLayer.Entry:
                        clipList = _entryEnvBGMClipList;
                        infoList = _entryEnvBGMInfoList;
                        break;
                    default:
                        UnityEngine.Debug.LogError("Should not occur!!. make sure soundLayer is correct : " + soundLayer);
                        return;
                }

                _envBgmLoading = true;
                LoadEnvBgm(_envBGMFileDict[playPoint], clipList, infoList);
            }
            else
            {
                ClearEnvBGM(soundLayer);
            }
        }

        /// <summary>
        /// Empties both the main clip and the ambient lists of one layer; playback changes only at
        /// the next refresh or fade.
        /// </summary>
        private void ClearMusic(SoundLayer soundLayer)
        {
            UnityEngine.Debug.Log("ClearMusic. soundLayer : " + soundLayer);
            ClearBGM(soundLayer);
            ClearEnvBGM(soundLayer);
        }

        /// <summary>
        /// Requests a refresh only when the cleared main clip is the highest one set, for example
        /// clearing Level while an Event clip exists requests nothing. Only main clips of higher
        /// layers are checked, not their ambient lists.
        /// </summary>
        private void ClearBGM(SoundLayer soundLayer)
        {
            switch (soundLayer)
            {
                case SoundLayer.Menu:
                    if (_menuBGMClip != null && _levelBGMClip == null && _eventBGMClip == null && _entryBGMClip == null)
                    {
                        _needRefresh = true;
                    }
                    _menuBGMClip = null;
                    break;
                case SoundLayer.Level:
                    if (_levelBGMClip != null && _eventBGMClip == null && _entryBGMClip == null)
                    {
                        _needRefresh = true;
                    }
                    _levelBGMClip = null;
                    break;
                case SoundLayer.Event:
                    if (_eventBGMClip != null && _entryBGMClip == null)
                    {
                        _needRefresh = true;
                    }
                    _eventBGMClip = null;
                    break;
                case SoundLayer.Entry:
                    if (_entryBGMClip != null)
                    {
                        _needRefresh = true;
                    }
                    _entryBGMClip = null;
                    break;
                default:
                    UnityEngine.Debug.LogError("Should not occur!!. make sure soundLayer is correct : " + soundLayer);
                    return;
            }
        }

        /// <summary>
        /// Any non-empty ambient list requests a refresh when cleared, whatever the higher layers
        /// hold.
        /// </summary>
        private void ClearEnvBGM(SoundLayer soundLayer)
        {
            switch (soundLayer)
            {
                case SoundLayer.Menu:
                    if (_menuEnvBGMClipList.Count > 0)
                    {
                        _needRefresh = true;
                    }

                    _menuEnvBGMClipList.Clear();
                    _menuEnvBGMInfoList.Clear();
                    break;
                case SoundLayer.Level:
                    if (_levelEnvBGMClipList.Count > 0)
                    {
                        _needRefresh = true;
                    }
                    _levelEnvBGMClipList.Clear();
                    _levelEnvBGMInfoList.Clear();
                    break;
                case SoundLayer.Event:
                    if (_eventEnvBGMClipList.Count > 0)
                    {
                        _needRefresh = true;
                    }
                    _eventEnvBGMClipList.Clear();
                    _eventEnvBGMInfoList.Clear();
                    break;
                case SoundLayer.Entry:
                    if (_entryEnvBGMClipList.Count > 0)
                    {
                        _needRefresh = true;
                    }
                    _entryEnvBGMClipList.Clear();
                    _entryEnvBGMInfoList.Clear();
                    break;
                default:
                    UnityEngine.Debug.LogError("Should not occur!!. make sure soundLayer is correct : " + soundLayer);
                    return;
            }
        }

        /// <summary>
        /// Each call to ClearMusic may raise _needRefresh, so after this call a refresh stops the
        /// music when nothing else was added.
        /// </summary>
        private void ClearAllMusic()
        {
            UnityEngine.Debug.Log("ClearAllMusic");
            ClearMusic(SoundLayer.Menu);
            ClearMusic(SoundLayer.Level);
            ClearMusic(SoundLayer.Event);
            ClearMusic(SoundLayer.Entry);
        }

        /// <summary>
        /// When nothing changed, this only runs EndAction. Otherwise any running refresh is stopped
        /// and its EndAction is never invoked, and a new sequence is started with this command's
        /// durations.
        /// </summary>
        public override void RefreshMusicCommandHandler(RefreshMusicCommand cmd)
        {
            base.RefreshMusicCommandHandler(cmd);
            UnityEngine.Debug.Log("RefreshMusic");
            UnityEngine.Debug.LogFormat("fadein : {0}, fadeout : {1}", cmd.FadeInDuration, cmd.FadeOutDuration);
            if (_needRefresh)
            {
                if (_refreshMusicCoroutine != null)
                {
                    StopCoroutine(_refreshMusicCoroutine);
                }
                _refreshMusicCoroutine = StartCoroutine(RefreshMusicSequence(cmd));
            }
            else if (cmd.EndAction != null)
            {
                cmd.EndAction();
            }
        }

        /// <summary>
        /// A request made while a fade-in runs is not queued; its EndAction runs immediately
        /// instead.
        /// </summary>
        public override void FadeInMusicCommandHandler(FadeInMusicCommand cmd)
        {
            base.FadeInMusicCommandHandler(cmd);
            if (!_isFadingIn)
            {
                StartCoroutine(FadeInMusicSequence(cmd));
            }
            else if (cmd.EndAction != null)
            {
                cmd.EndAction();
            }
        }

        /// <summary>
        /// A request made while a fade-out runs is dropped and its EndAction runs immediately.
        /// </summary>
        public override void FadeOutMusicCommandHandler(FadeOutMusicCommand cmd)
        {
            base.FadeOutMusicCommandHandler(cmd);
            if (!_isFadingOut)
            {
                StartCoroutine(FadeOutMusicSequence(cmd));
            }
            else if (cmd.EndAction != null)
            {
                cmd.EndAction();
            }
        }

        /// <summary>
        /// With RefreshMusic set, EndAction is passed on to the refresh; otherwise it runs at once
        /// and the new layer content waits for a later refresh or fade-in.
        /// </summary>
        public override void SetMusicCommandHandler(SetMusicCommand cmd)
        {
            base.SetMusicCommandHandler(cmd);
            SetMusic(cmd.PlayPoint, cmd.SoundLayer);
            if (cmd.RefreshMusic)
            {
                this.RefreshMusicCommandHandler(new RefreshMusicCommand()
                {
                    FadeOutDuration = cmd.FadeOutDuration,
                    FadeInDuration = cmd.FadeInDuration,
                    EndAction = cmd.EndAction
                });
            }
            else if (cmd.EndAction != null)
            {
                cmd.EndAction();
            }
        }

        /// <summary>
        /// Same flow as SetMusicCommandHandler, but it empties one layer instead of loading it.
        /// </summary>
        public override void ClearMusicCommandHandler(ClearMusicCommand cmd)
        {
            base.ClearMusicCommandHandler(cmd);
            ClearMusic(cmd.SoundLayer);
            if (cmd.RefreshMusic)
            {
                this.RefreshMusicCommandHandler(new RefreshMusicCommand()
                {
                    FadeOutDuration = cmd.FadeOutDuration,
                    FadeInDuration = cmd.FadeInDuration,
                    EndAction = cmd.EndAction
                });
            }
            else if (cmd.EndAction != null)
            {
                cmd.EndAction();
            }
        }

        /// <summary>
        /// Empties all four layers, then refreshes or runs EndAction the same way as the other
        /// music handlers.
        /// </summary>
        public override void ClearAllMusicCommandHandler(ClearAllMusicCommand cmd)
        {
            base.ClearAllMusicCommandHandler(cmd);
            ClearAllMusic();
            if (cmd.RefreshMusic)
            {
                this.RefreshMusicCommandHandler(new RefreshMusicCommand()
                {
                    FadeOutDuration = cmd.FadeOutDuration,
                    FadeInDuration = cmd.FadeInDuration,
                    EndAction = cmd.EndAction
                });
            }
            else if (cmd.EndAction != null)
            {
                cmd.EndAction();
            }
        }

        /// <summary>
        /// Loads the effect on first use and plays it as a one-shot on the direction SFX source.
        /// </summary>
        public override void PlayEffectSoundCommandHandler(PlayEffectSoundCommand data)
        {
            base.PlayEffectSoundCommandHandler(data);
            PlaySoundEffect(data.SoundName);
        }

        /// <summary>
        /// With WaitForComplete set, the request is dropped while the UI source still reports
        /// isPlaying, so UI sounds do not overlap.
        /// </summary>
        public override void PlayUIEffectSoundCommandHandler(PlayUIEffectSoundCommand data)
        {
            base.PlayUIEffectSoundCommandHandler(data);
            if (data.WaitForComplete && _uiEffectSource.isPlaying)
            {
                return;
            }

            PlayUISoundEffect(data.SoundName);
        }

        /// <summary>
        /// Volume is on the 0–10 scale that SetVolume converts to decibels; a positive duration
        /// makes the change gradual.
        /// </summary>
        public override void SetVolumeCommandHandler(SetVolumeCommand data)
        {
            base.SetVolumeCommandHandler(data);
            UnityEngine.Debug.Log("SetVolumeCommandHandler");
            SetVolume(data.ChannelName, data.Volume, data.Duration);
            UnityEngine.Debug.Log("SetVolumeCommandHandler End");
        }


        /// <summary>
        /// Push adds one and any other change type subtracts one. A positive count selects the UI
        /// snapshot, and zero or below selects the default. An extra pop drives the count negative,
        /// so the next push only brings it back to zero.
        /// </summary>
        public void OnUIDepthChangedEvent(UIDepthChangedEvent data)
        {
            if (data.UIDepthChangeType == UIDepthChangeType.Push)
            {
                _uiDepthCount += 1;
            }
            else
            {
                _uiDepthCount -= 1;
            }
            UnityEngine.Debug.Log("_uiDepthCount : " + _uiDepthCount);
            if (_uiDepthCount > 0)
            {
                UIDisplayOn();
            }
            else
            {
                UIDisplayOff();
            }
        }

        /// <summary>
        /// Only the Start state acts. The Level layer comes from the level's settings and the Event
        /// layer from the last saved event play point; either may be empty and then keeps its
        /// previous content. The fade-in is then started directly rather than through a refresh.
        /// </summary>
        private void OnLevelStartReady(LevelStartReadyEvent data)
        {
            UnityEngine.Debug.Log("LevelName : " + data.LevelScene.levelName);
            if (data.State == LevelStartReadyEventState.Start)
            {
                SetMusic(GetLevelPlayPoint(data.LevelScene.levelName), SoundLayer.Level);
                SetMusic(GetLastSavedEventMusicPlayPoint(), SoundLayer.Event);

                StartCoroutine(FadeInMusicSequence(new FadeInMusicCommand() { FadeInDuration = DEFAULT_FADE_IN_DURATION }));
            }
        }

        /// <summary>
        /// The Event layer is cleared only for transitions to the menu or ending, so otherwise
        /// event music carries into the next level. The Level layer is always cleared, and music
        /// then fades out over 1.5 seconds and stops.
        /// </summary>
        private void OnLevelEndReady(LevelEndReadyEvent data)
        {
            if (data.State == LevelEndReadyEventState.Start)
            {
                if (data.SceneTransitionType == SceneTransitionType.LevelToMenu || data.SceneTransitionType == SceneTransitionType.LevelToEnding)
                {
                    ClearMusic(SoundLayer.Event);
                }
                ClearMusic(SoundLayer.Level);

                StartCoroutine(FadeOutMusicSequence(new FadeOutMusicCommand() { FadeOutDuration = DEFAULT_FADE_OUT_DURATION }));
            }
        }

        /// <summary>
        /// Clears the Entry layer without a refresh, so the change is heard at the next refresh or
        /// fade-in.
        /// </summary>
        private void OnQuestEnd(ConversationEvent data)
        {
            ClearMusic(SoundLayer.Entry);
        }
    }
}
