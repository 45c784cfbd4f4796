/*
 * Plays groups of UI tweens configured in the inspector, looked up by _name or _id. For each
 * entry, the curve, duration and combined delay are written onto the tween component, which is
 * then optionally reset and played in the configured direction. Entries flagged for sound schedule
 * a pop at the same delay.
 */
using System;
using Sirenix.OdinInspector;
using UnityEngine;

namespace QuadaNex
{
	public class GUIAnimator : MonoSingleton<GUIAnimator>
	{
		//Private field
		[FoldoutGroup("Списки меню")]
		[InfoBox("Список групп твинеров", InfoMessageType.None)]
		[SerializeField]
		private System.Collections.Generic.List<TweenerGroup> _allTweneers;

		[Serializable]
		public class Tweener
		{
			public UITweener _tweener;
			public AnimationCurve _curve;
			public float _duration;
			public float _delay;
			public bool _resetToBeginning;
			public bool _soundEffect;
			public bool _direction = true;
		}

		[Serializable]
		public class TweenerGroup
		{
			[InfoBox("Название группы твинеров", InfoMessageType.None)]
			public string _name;

			[InfoBox("Индекс группы твинеров", InfoMessageType.None)]
			public int _id;

			[InfoBox("Группа твинеров", InfoMessageType.None)]
			public Tweener[] _tweeners;
		}
		//public func

		public void PlayTweenersGroup(string nameGroup, float mainDelay = 0f)
		{
			// With duplicate names the first group in list order is used; the id overload below
			// behaves the same way.
			var selectedGroup = _allTweneers.Find(_allTweneers => _allTweneers._name == nameGroup);

			TweenersPlayer(selectedGroup._tweeners, mainDelay);
		}

		public void PlayTweenersGroup(int idGroup, float mainDelay = 0f)
		{
			var selectedGroup = _allTweneers.Find(_allTweneers => _allTweneers._id == idGroup);

			TweenersPlayer(selectedGroup._tweeners, mainDelay);
		}

		private void TweenersPlayer(Tweener[] tweeners, float mainDelay)
		{
			foreach (var thisTweener in tweeners)
			{
				thisTweener._tweener.animationCurve = thisTweener._curve;
				thisTweener._tweener.duration = thisTweener._duration;
				// The group delay adds to each entry's own delay. For example, mainDelay 0.5 and
				// _delay 0.2 give a 0.7 s start delay.
				thisTweener._tweener.delay = mainDelay + thisTweener._delay;
				if (thisTweener._resetToBeginning)
				{
					thisTweener._tweener.ResetToBeginning();
				}
				thisTweener._tweener.Play(thisTweener._direction);
				if (thisTweener._soundEffect)
				{
					// The sound waits the tween's total delay, so the pop lines up with the tween
					// start.
					StartCoroutine(PlayOneShoot(thisTweener._tweener.delay));
				}
			}
		}

		private System.Collections.IEnumerator PlayOneShoot(float delay)
		{
			yield return new WaitForSeconds(delay);

			SoundController.Instance.PlayOneShotClip((int) SoundController.ESoundName.sndpop, 0);
		}
	}
}
