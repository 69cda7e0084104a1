using System.Collections;
using UnityEngine;

namespace SimpleFramework
{
	/// <summary>
	/// Plays sound effects and the looping background music. Persists across scene loads so the
	/// music keeps playing.
	/// </summary>
	public class SoundEngine : MonoBehaviour {
		/// <summary>
		/// DuckBGM lowers the music to this fraction of its volume for duckTime real seconds.
		/// </summary>
		public float duckVolume=0.3f;
		public float duckTime=2f;

		AudioSource sfxSource;
		AudioSource bgmSource;
		float bgmVolume=1f;

		static SoundEngine instance;

		public static SoundEngine Instance
		{
			get
			{
				if ( instance == null )
				{
					instance = FindObjectOfType(typeof(SoundEngine)) as SoundEngine;
					if ( instance == null )
					{
						GameObject GO = new GameObject("SoundEngine");
						instance  = GO.AddComponent<SoundEngine>();
					}
				}
				return instance;
			}
		}

		void Awake(){
			DontDestroyOnLoad(gameObject);
			sfxSource = gameObject.AddComponent<AudioSource>();
			bgmSource = gameObject.AddComponent<AudioSource>();
			bgmSource.loop = true;
		}

		public void Play(AudioClip clip, float volume=1f, float pitch=1f){
			sfxSource.pitch = pitch;
			sfxSource.PlayOneShot(clip, volume);
		}

		public void PlayBGM(AudioClip clip, float volume){
			bgmVolume = volume;
			bgmSource.clip = clip;
			bgmSource.volume = volume;
			bgmSource.Play();
		}

		public IEnumerator DuckBGM(){
			bgmSource.volume = bgmVolume*duckVolume;
			yield return CoroutineUtil.WaitForRealSeconds(duckTime);
			bgmSource.volume = bgmVolume;
		}
	}
}
