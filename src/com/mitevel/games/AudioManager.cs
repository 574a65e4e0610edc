using UnityEngine;

namespace com.mitevel.games
{
    public class AudioManager : MonoBehaviour
    {
        public static AudioManager instance;

        void Awake()
        {
            instance = this;
        }

        public void PlayBackgroundMusic(bool play)
        {
            var music = GetComponent<AudioSource>();
            if (play)
            {
                music.loop = true;
                music.Play();
            }
            else
            {
                music.Stop();
            }
        }
    }
}
