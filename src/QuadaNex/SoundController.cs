using Sirenix.OdinInspector;
using UnityEngine;

namespace QuadaNex
{
	/// <summary>
	/// Plays the scene's clips on the scene's audio sources while sound is on.
	/// </summary>
	public class SoundController : MonoSingleton<SoundController>
	{
		public enum ESoundName
		{
			sndpop
		}

		[InfoBox("Звуки (индекс - номер звука)")] [SerializeField]
		private AudioClip[] _clips;

		[InfoBox("Источники звука")] [SerializeField]
		private AudioSource[] _audioSources;

		/// <summary>
		/// The live state: from the saved SoundEnable at start, false while muted.
		/// </summary>
		public bool SoundEnabled { get; private set; }

		public override void Init()
		{
			base.Init();
			ManualSwitchSoundVolume(SavingData.GetData("SoundEnable", 1) == 1);
		}

		public void PlayClip(int clip)
		{
			PlayOneShotClip(clip, 0);
		}

		public void PlayOneShotClip(int clip, int source, float pitch = 1f)
		{
			if (!SoundEnabled)
			{
				return;
			}

			_audioSources[source].pitch = pitch;
			_audioSources[source].PlayOneShot(_clips[clip]);
		}

		/// <summary>
		/// Mutes or unmutes without touching the saved setting.
		/// </summary>
		public void ManualSwitchSoundVolume(bool enabled)
		{
			SoundEnabled = enabled;
			foreach (var source in _audioSources)
			{
				source.mute = !enabled;
			}
		}
	}
}
