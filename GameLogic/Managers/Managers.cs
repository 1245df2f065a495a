/*
 * Small services over Unity. A cursor switch, a sound player that reuses idle AudioSource
 * components on one scene object, and a sprite lookup that builds Resources paths from set
 * indices. SoundManager keeps one AudioSource for music apart from the pooled sources for effects,
 * and publishes itself through the static Instance when constructed.
 */
using System.Linq;
using DataBaseLib;
using UnityEngine;

namespace GameLogic
{
    public class CursorManager
    {
        private bool UseCustomCursorValue;

        public bool UseCustomCursor
        {
            get { return UseCustomCursorValue; }
            set
            {
                UseCustomCursorValue = value;
                // Switching on loads the texture named Cursor from Resources with its hotspot at
                // the top-left corner; switching off passes null, which restores the system
                // cursor.
                Cursor.SetCursor(value ? Resources.Load<Texture2D>("Cursor") : null, new Vector2(), CursorMode.Auto);
            }
        }
    }

    public class AudioSourceInfo
    {
        public readonly AudioSource AudioSource;

        public AudioSourceInfo(AudioSource audioSource)
        {
            AudioSource = audioSource;
        }
    }

    public class SoundManager
    {
        /// <summary>
        /// Set by the latest constructor call, so a second SoundManager replaces the first.
        /// </summary>
        public static SoundManager Instance;

        private readonly SettingsManager SettingsManager;
        private readonly GameObject GameObject;
        private readonly AudioSource Music;

        public SoundManager(SettingsManager settingsManager)
        {
            Instance = this;
            SettingsManager = settingsManager;
            GameObject = RenderHelper.Find("SoundManager");
            // The music source is added first, and every later search skips it by reference.
            Music = GameObject.AddComponent<AudioSource>();
            Music.volume = settingsManager.MusicVolume.Value;
        }

        public AudioSourceInfo Play(SoundType soundType)
        {
            // Reuses the first effect source that is not playing. Only when all are busy does it
            // add a component, so the pool grows to the largest number of overlapping sounds.
            var audioSource = GameObject.GetComponents<AudioSource>().FirstOrDefault(source => source != Music && !source.isPlaying)
                              ?? GameObject.AddComponent<AudioSource>();
            // The path is Sound/ plus the enum member name, e.g. SoundType.Click1 loads
            // Sound/Click1.
            audioSource.clip = Resources.Load<AudioClip>("Sound/" + soundType);
            audioSource.volume = SettingsManager.SoundVolume.Value;
            audioSource.Play();
            return new AudioSourceInfo(audioSource);
        }

        public void StopAndDespawn(AudioSourceInfo audioSourceInfo)
        {
            // Only stops the source; the component stays on the object and becomes free for the
            // next Play.
            audioSourceInfo.AudioSource.Stop();
        }

        public void SetSoundVolume(float volume)
        {
            foreach (var audioSource in GameObject.GetComponents<AudioSource>())
            {
                // Only sources that are playing now take the new volume. Play sets each picked
                // source from SettingsManager.SoundVolume, so that setting must also change for
                // later sounds to use it.
                if (audioSource != Music && audioSource.isPlaying)
                    audioSource.volume = volume;
            }
        }

        public void SetMusicVolume(float volume)
        {
            Music.volume = volume;
        }
    }

    public class ResourceReferenceManager
    {
        public Sprite GetCrystalSpriteName(Index1<CrystalSet> crystalIndex, Index1<PaletteSlot> paletteIndex)
        {
            // Joins the crystal index number and the palette member name, e.g. crystal 2 with slot
            // 1 loads Crystal/Crystal2PaletteLev040.
            return Resources.Load<Sprite>(string.Format("Crystal/Crystal{0}{1}", crystalIndex, (PaletteSlot) paletteIndex.Value));
        }

        public Sprite GetDotSpriteName(Index1<DotSet> dotIndex, bool darkTheme)
        {
            // E.g. dot 0 with the dark theme loads Dot/Dot0Dark.
            return Resources.Load<Sprite>(string.Format("Dot/Dot{0}{1}", dotIndex, darkTheme ? "Dark" : "Light"));
        }

        public Sprite GetCellEmptySpriteName(bool darkTheme)
        {
            return Resources.Load<Sprite>(darkTheme ? "Cell/CellEmptyDark" : "Cell/CellEmptyLight");
        }
    }

    public class SceneHierarchy
    {
    }
}
