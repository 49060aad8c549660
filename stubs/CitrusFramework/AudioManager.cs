// Stand-in for CitrusFramework's AudioManager: plays game sounds; with no sound device here it logs each one.

namespace CitrusFramework
{
    public class AudioManager : Singleton<AudioManager>
    {
        public void Play(System.Enum sound)
        {
            UnityEngine.Debug.Log("Play sound: " + sound);
        }
    }
}
