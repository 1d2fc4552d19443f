/*
 * Plays named effects and background music from a serialized list of name and clip pairs through
 * two AudioSources, one for effects and one for music. Awake publishes the static instance. Start
 * looks both sources up under fixed scene paths when either is unassigned, and reads the LevelInfo
 * row count. Playback happens only while the GameCom Sound or Music flag is set and the source is
 * enabled. Story music takes its clip from the ClipName of the LevelInfo item at iBGMCount, which
 * CurBGMSet advances and BGMReset sets back to 1.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;


namespace Melnolix
{

    public class SoundManager : MonoBehaviour
    {
        public enum MusciState
        {
            INVALID,
            PAUSE,
            PLAY,
            STOP
        }

        [Serializable]
        public class SoundGroup
        {
            public string soundName;//声音名字.
            public AudioClip audioClip;//声音.
        }
        
        /// <summary>
        /// 声音文件.
        /// </summary>
        public List<SoundGroup> sound_List = new List<SoundGroup>();

        /// <summary>
        /// 音效组件.
        /// </summary>
        public AudioSource aCSound;

        /// <summary>
        /// 背景音乐组件.
        /// </summary>
        public AudioSource aCMusic;

        public static SoundManager Inst;

        private MusciState mState;
        /// <summary>
        /// LevelInfo item index of the current background track, starting at 1.
        /// </summary>
        private int iBGMCount = 1;
        private int iBGMMax = 1;

        void Awake()
        {
            Inst = this;
        }

        void Start()
        {
            // If either source is missing, both are replaced from the scene, overwriting the one
            // that was assigned.
            if (null == aCSound || null == aCMusic)
            {
                string SoundPath = "/GameSingleton/G_Mgr/Sound";//获取声音的路径信息.
                string MusicPath = "/GameSingleton/G_Mgr/Music";//获取音乐.

                GameObject SoundGroup = GameObject.Find(SoundPath);
                aCSound = SoundGroup.GetComponent<AudioSource>();

                SoundGroup = GameObject.Find(MusicPath);
                aCMusic = SoundGroup.GetComponent<AudioSource>();
            }

            // get the max bgm levels
            iBGMMax = LevelInfoManager.Inst.GetAllItem().Length;
        }

		/// <summary>
		/// Disable current effect.
		/// </summary>
		public void DisableSound()
		{
            aCSound.enabled = false;
		}

		/// <summary>
		/// Enable current effect.
		/// </summary>
		public void EnableSound()
		{
			aCSound.enabled = true;
		}

		/// <summary>
		/// Playing the specified effect sound by name 
		/// </summary>
		/// <param name="_soundName">Sound name.</param>
        public void PlayingSound(string _soundName)
        {
            if (Common<GameCom>.Inst.Sound && aCSound.enabled)
            {
                aCSound.PlayOneShot(sound_List[FindSound(_soundName)].audioClip);
            }

        }

        public void StopMusic()
        {
            // The aCMusic test uses Unity's object check, so a destroyed or unassigned source is
            // skipped while mState still changes.
            mState = MusciState.STOP;
            if (aCMusic)
                aCMusic.Stop();
        }

        public void PauseMusic()
        {
            mState = MusciState.PAUSE;
            if (aCMusic)
                aCMusic.Pause();
        }

        public void ResumeMusic()
        {
            mState = MusciState.PLAY;
            if (aCMusic)
                aCMusic.Play();
        }

		/// <summary>
		/// Playing chanllenge music;must set the audio component prevent restart while change the scene
		/// </summary>
		/// <param name="_soundName">Sound name.</param>
		public void PlayingChanllengeMusic(string _soundName)
		{
            if (Common<GameCom>.Inst.Music && aCMusic.enabled)
            {
                aCMusic.clip = sound_List[FindSound(_soundName)].audioClip;
                aCMusic.Play();
            }
		}

        // 初始化播放BGM，播放第一个
        public void PlayingStoryMusic()
        {
            mState = MusciState.PLAY;
            StartCoroutine(StartBGM());
        }


        /// <summary>
        /// Linear search in which the first matching name wins. With no match it returns
        /// sound_List.Count, one past the last index.
        /// </summary>
        int FindSound(string _soundName)
        {
            int i = 0;
            for (; i < sound_List.Count; ++i)
            {
                if (sound_List[i].soundName == _soundName)
                    break;
            }

            return i;
        }

        public void BGMReset()
        {
            iBGMCount = 1;
        }
        public void CurBGMSet()
        {
            iBGMCount++;
            StartCoroutine(StartBGM());
        }

        IEnumerator StartBGM()
        {
            // Yields one frame before checking the flags and choosing the clip.
            yield return 0;
            if (Common<GameCom>.Inst.Music && aCMusic.enabled)
            {
                // For example, after BGMReset and two CurBGMSet calls, iBGMCount is 3 and item 3's
                // ClipName picks the clip. The count advances even when music is off.
                InfoUnit tmpUnit = LevelInfoManager.Inst.GetItem(iBGMCount);
                aCMusic.clip = sound_List[FindSound(tmpUnit.ClipName)].audioClip;
                aCMusic.Play();
            }
        }
    }

}
