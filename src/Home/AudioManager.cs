/*
 * Keeps one persistent audio object across scenes and plays looping background music plus one-shot
 * effects. Awake adds two AudioSources, a background one that Start sets to loop at half volume
 * and a shared effect one. Each Play method swaps the clip on that single effect source.
 */
using ZalviZa.Utility;
using UnityEngine;
using UnityEngine.UI;

namespace GameMain.Home
{
    /// <summary>
    /// 声音管理
    /// </summary>
    public class AudioManager : MonoSingleton<AudioManager>
    {
        [SerializeField] private AudioClip _musicClip; //背景音乐
        [Space]
        [SerializeField] private AudioClip _bubbleAppear;
        [SerializeField] private AudioClip _bubbleBroken;
        [Space]
        [SerializeField] private AudioClip _gettingProperty;
        [SerializeField] private AudioClip _cardAttack;

        private AudioSource _backgroundMusic;
        private AudioSource _effectAudio;
        protected override void Awake()
        {
            // When an instance already exists, this copy destroys itself and returns before
            // base.Awake, so the surviving object keeps its sources and its music.
            if (MonoSingleton<AudioManager>._instance != null)
            {
                Destroy(gameObject);
                return;
            }
            base.Awake();
            DontDestroyOnLoad(gameObject);
            _backgroundMusic = gameObject.AddComponent<AudioSource>();
            _effectAudio = gameObject.AddComponent<AudioSource>();
        }

        private void Start()
        {
            _backgroundMusic.clip = _musicClip;
            _backgroundMusic.loop = true;
            _backgroundMusic.volume = 0.5f;
            _backgroundMusic.Play();
        }

        public void PlayBubbleAppear()
        {
            // Replacing the clip and calling Play stops any effect that is still sounding, so only
            // the latest effect is heard.
            _effectAudio.clip = _bubbleAppear;
            _effectAudio.Play();
        }

        public void PlayBubbleBroken()
        {
            _effectAudio.clip = _bubbleBroken;
            _effectAudio.Play();
        }

        public void PlayGettingProperty()
        {
            _effectAudio.clip = _gettingProperty;
            _effectAudio.Play();
        }

        public void PlayCardAttack()
        {
            _effectAudio.clip = _cardAttack;
            _effectAudio.Play();
        }
    }
}
