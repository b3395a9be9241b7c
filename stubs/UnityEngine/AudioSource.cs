// Stand-in for UnityEngine.AudioSource (Unity engine): nothing is heard; starting a looping clip (music) prints
// "music: <clip name>" so the host's output shows which music starts. Blank clips have no length, so a one-shot
// sound is over at once and prints nothing.
namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		bool playing;

		public float volume { get; set; } = 1f;
		public AudioClip clip { get; set; }
		public bool loop { get; set; }
		public bool isPlaying => playing && loop;

		public void Play()
		{
			if (clip == null)
			{
				return;
			}
			playing = true;
			if (loop)
			{
				Debug.Log("music: " + clip.name);
			}
		}

		public void PlayOneShot(AudioClip clip)
		{
		}

		public void Stop()
		{
			playing = false;
		}
	}
}
