using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;

namespace BriraVo.Util
{
    /// <summary>
    /// Plays the sound effects by name and one looping music track at a time. Volumes are the
    /// options menu indexes ("Off" to "11") through getEffectVolume.
    /// </summary>
    public class SoundManager
    {
        private static SoundManager instance = new SoundManager();
        public static SoundManager getInstance()
        {
            return instance;
        }

        private static string[] names = { "tick_menu", "tick_menu_back", "select_character_error", "draw_weapon",
            "damage_enemy", "damage_hero", "death_enemy", "death_hero", "status_ice", "status_fire", "status_ink",
            "item_pop", "bounce_0", "bounce_1", "charge", "cheat",
            "music_theme", "music_arena_0", "music_arena_1", "music_arena_2", "music_arena_3", "music_victory" };

        private Dictionary<string, SoundEffect> sounds = new Dictionary<string, SoundEffect>();
        private SoundEffectInstance music;
        /// <summary>
        /// One instance, so a charge called every frame restarts the sound only once it has ended.
        /// </summary>
        private SoundEffectInstance chargeSound;

        /// <summary>
        /// Loads every sound raw from Content/Sounds/&lt;name&gt;.wav.
        /// </summary>
        public void load()
        {
            foreach (string name in names)
            {
                using (Stream stream = TitleContainer.OpenStream(Path.Combine(Main.cm.RootDirectory, "Sounds", name + ".wav")))
                {
                    sounds[name] = SoundEffect.FromStream(stream);
                }
            }
            chargeSound = sounds["charge"].CreateInstance();
        }

        public void playSoundEffect(string name)
        {
            playSoundEffect(name, 0f);
        }

        public void playSoundEffect(string name, float pan)
        {
            playSoundEffect(name, getEffectVolume(Main.saveData.sfxVolume), pan);
        }

        /// <summary>
        /// Plays at the given volume as is, without the saved SFX volume.
        /// </summary>
        public void playSoundEffect(string name, float volume, float pan)
        {
            sounds[name].Play(MathHelper.Clamp(volume, 0f, 1f), 0f, pan);
        }

        /// <summary>
        /// Plays at the given volume scaled by the saved SFX volume.
        /// </summary>
        public void playSoundEffectWithVolume(string name, float volume, float pan)
        {
            playSoundEffect(name, volume * getEffectVolume(Main.saveData.sfxVolume), pan);
        }

        /// <summary>
        /// The charge sound's pitch rises from -1 at no charge to 1 at full charge.
        /// </summary>
        public void playChargeSound(float charge, float pan)
        {
            chargeSound.Volume = MathHelper.Clamp(getEffectVolume(Main.saveData.sfxVolume), 0f, 1f);
            chargeSound.Pitch = charge * 2f - 1f;
            chargeSound.Pan = pan;
            if (chargeSound.State == SoundState.Stopped)
            {
                chargeSound.Play();
            }
        }

        public void playCheatSound(float pitch)
        {
            sounds["cheat"].Play(MathHelper.Clamp(getEffectVolume(Main.saveData.sfxVolume), 0f, 1f), pitch, 0f);
        }

        /// <summary>
        /// A tenth per index: "Off" gives 0, "10" gives 1 and the secret "11" gives 1.1, which
        /// plays as 1.
        /// </summary>
        public float getEffectVolume(int index)
        {
            return index / 10f;
        }

        /// <summary>
        /// Replaces any current track with the named one, looping at the saved music volume.
        /// </summary>
        public void playTrack(string name)
        {
            if (music != null)
            {
                music.Dispose();
            }
            music = sounds[name].CreateInstance();
            music.IsLooped = true;
            setMusicVolume();
            music.Play();
        }

        /// <summary>
        /// A paused track still counts as music, so Main does not replace it with the theme.
        /// </summary>
        public bool noMusicPlaying()
        {
            return music == null || music.State == SoundState.Stopped;
        }

        public void pauseMusic()
        {
            music.Pause();
        }

        public void resumeMusic()
        {
            music.Resume();
        }

        public void killMusic()
        {
            music.Stop();
        }

        public void setMusicVolume()
        {
            setMusicVolume(Main.saveData.musicVolume);
        }

        public void setMusicVolume(int index)
        {
            music.Volume = MathHelper.Clamp(getEffectVolume(index), 0f, 1f);
        }
    }
}
