namespace BriraVo.Util
{
    public class SoundManager
    {
        private static SoundManager instance = new SoundManager();
        public static SoundManager getInstance() { return instance; }
        public void load() { }
        public void playSoundEffect(string name) { }
        public void playSoundEffect(string name, float pan) { }
        public void playSoundEffect(string name, float volume, float pan) { }
        public void playSoundEffectWithVolume(string name, float volume, float pan) { }
        public void playChargeSound(float charge, float pan) { }
        public void playCheatSound(float pitch) { }
        public float getEffectVolume(int index) { return 0; }
        public void playTrack(string name) { }
        public bool noMusicPlaying() { return false; }
        public void pauseMusic() { }
        public void resumeMusic() { }
        public void killMusic() { }
        public void setMusicVolume() { }
        public void setMusicVolume(int index) { }
    }
}
