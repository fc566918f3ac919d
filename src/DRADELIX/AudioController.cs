/*
 * Keeps background-music and sound-effect on/off flags and applies them to two AudioMixer
 * parameters, at 0 dB when on and -80 dB when off. It saves them in PlayerPrefs so Start restores
 * them in the next session. Other code reads the flags through IsMusicPlay and IsSoundPlay, and
 * PlaySoundByNewObj plays one-shot clips only while sound is on.
 */
using UnityEngine;
namespace DRADELIX
{
    public class AudioController : SingletonMonoBehaviour<AudioController>
    {
        public UnityEngine.Audio.AudioMixer audioMixer;
        public string BGName = "BG";
        public string FXName = "FX";
        public AudioSource ClickBtnSound;

        private bool _musicState;
        private bool _soundState;

        void Start()
        {

            // Default 1 makes music on for a first run; the -1 stored for off reads back as not 1,
            // so off.
            _musicState = PlayerPrefs.GetInt("AUDIO_MUSIC_STATE", 1) == 1;
            // 混音器参数的单位是分贝：0为原音量，-80为静音
            if (_musicState)
            {
                audioMixer.SetFloat(BGName, 0f);
            }
            else
            {
                audioMixer.SetFloat(BGName, -80f);
            }

            _soundState = PlayerPrefs.GetInt("AUDIO_SOUND_STATE", 1) == 1;
            if (_soundState)
            {
                audioMixer.SetFloat(FXName, 0f);
            }
            else
            {
                audioMixer.SetFloat(FXName, -80f);
            }
        }

        public bool IsMusicPlay()
        {
            return _musicState;
        }

        public bool IsSoundPlay()
        {
            return _soundState;
        }

        /// <summary>
        /// 设置开关背景声音
        /// </summary>
        /// <param name="state"></param>
        public void SetAudioState(bool state)
        {
            SetMusicState(state);
            SetSoundState(state);
        }

        /// <summary>
        /// 设置开关背景音乐
        /// </summary>
        /// <param name="state"></param>
        public void SetMusicState(bool state)
        {
            _musicState = state;
            audioMixer.SetFloat(BGName, state ? 0 : -80);

            // Off is stored as -1, not 0; Start treats any value other than 1 as off.
            PlayerPrefs.SetInt("AUDIO_MUSIC_STATE", state ? 1 : -1);
        }

        /// <summary>
        /// 设置开关音效
        /// </summary>
        /// <param name="state"></param>
        public void SetSoundState(bool state)
        {
            _soundState = state;
            audioMixer.SetFloat(FXName, state ? 0 : -80);

            PlayerPrefs.SetInt("AUDIO_SOUND_STATE", state ? 1 : -1);
        }

        //新建物体播放声音，在复杂逻辑的地方播放声音。并自动销毁Obj
        public void PlaySoundByNewObj(AudioClip clip, float destroyTime = 1f)
        {
            // A null clip or sound switched off creates nothing.
            if (clip != null && IsSoundPlay())
            {
                GameObject go = new GameObject();
                AudioSource audio = go.AddComponent<AudioSource>();
                audio.PlayOneShot(clip);

                // The temporary object is destroyed after destroyTime, so a clip longer than that
                // is cut off.
                Object.Destroy(go, destroyTime);
            }
        }
    }
}
