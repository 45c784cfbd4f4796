/*
 * Runs the offer to continue after a game over. ShowPanel starts a countdown that shows _cycles
 * numbers, each about _duration seconds long, while a fill tween spans the whole count, and closes
 * with no continue when it reaches zero. ShowVideoReward stops the countdown and asks
 * AdsController for a rewarded video; AfterShowVideo then either resumes the game through
 * GUIController or shows a no-result message and closes. If no video is ready, a not-ready tween
 * plays and the offer closes at once. CloseNoContinue is the shared exit that stops the countdown
 * and hands control to GUIController.
 */
using System.Collections;
using UnityEngine;
using Sirenix.OdinInspector;

namespace QuadaNex
{
    public class ContinueGame : MonoSingleton<ContinueGame>
    {
        #region to inspector
       
        [FoldoutGroup("Настройки продолжения за видео"), InfoBox("Твинальфа видео не досмотрено")] [SerializeField]
        private TweenAlpha _widgetNoResult;

        [FoldoutGroup("Настройки продолжения за видео"), InfoBox("Твинальфа видео не готово")] [SerializeField]
        private TweenAlpha _videoNotReady;

        [FoldoutGroup("Настройки продолжения за видео"), InfoBox("Количество циклов отсчёта")] [SerializeField]
        private int _cycles = 3;
        [FoldoutGroup("Настройки продолжения за видео"), InfoBox("Продолжительность одного отсчёта")] [SerializeField]
        private float _duration = 2.0f;

        [FoldoutGroup("Настройки продолжения за видео"), InfoBox("Лейбл счётчика")] [SerializeField]
        private UILabel _counterLabel;
        [FoldoutGroup("Настройки продолжения за видео"), InfoBox("Твинер кругляшка счётчика")] [SerializeField]
        private TweenFill _counterSprite;

        #endregion
        #region core

        private int _cyclesCounter;
        private bool _videoInView;
        #endregion

        public bool CheckContinue()
        {
            // Same readiness check that ShowVideoReward repeats before showing the video.
            return MonoSingleton<AdsController>.Instance.CheckVideoReward();
        }

        #region counter

        public void ShowPanel()
        {
            // Started by name so StopCounter can stop it with the same string.
            StartCoroutine("CounterCoroutine");
        }

        public void CloseNoContinue()
        {
            StopCounter();
            MonoSingleton<GUIController>.Instance.CloseContinueAfterGameover();
        }

        private IEnumerator CounterCoroutine()
        {
            yield return new WaitForSeconds(0.01f);
            _cyclesCounter = _cycles;
            _counterLabel.text = _cyclesCounter.ToString();
            // The fill tween covers the whole countdown: with the defaults of 3 cycles of 2 s it
            // lasts 6 s.
            _counterSprite.duration = _duration*_cyclesCounter;
            _counterSprite.ResetToBeginning();
            _counterSprite.PlayForward();

            while (_cyclesCounter > 0)
            {
                _counterLabel.text = _cyclesCounter.ToString();
                // Each step waits 0.05 s longer than _duration, so with the defaults the count
                // ends after about 6.15 s, just after the fill finishes.
                yield return new WaitForSeconds(_duration + 0.05f);
                _cyclesCounter--;
            }

            _counterLabel.text = string.Empty;
            CloseNoContinue();
        }

        public void StopCounter()
        {
            StopCoroutine("CounterCoroutine");
        }

        #endregion

        #region advert
    
        public void ShowVideoReward()
            {
                // The countdown is stopped first so it cannot close the offer while the video is
                // playing.
                StopCounter();
                if (MonoSingleton<AdsController>.Instance.CheckVideoReward())
                {
                  MonoSingleton<AdsController>.Instance.ShowVideoReward(AfterShowVideo);
                }
                else
                {
                  _videoNotReady.ResetToBeginning();
                  _videoNotReady.PlayForward();
                 // Without a ready video the offer closes at once, while the not-ready message
                 // tween plays on.
                 CloseNoContinue();
                }
              
            }

        public void AfterShowVideo(bool reward)
        {
            if (reward)
            {
                // A completed video resumes the round; any other result shows the no-result
                // message before closing.
                MonoSingleton<GUIController>.Instance.ContinueAfterGameover();
            }
            else
            {
                StartCoroutine(AfterVideoIncomplete());
            }
        }

        #endregion

        private IEnumerator AfterVideoIncomplete()
        {
            // The message fades in, stays for 2.5 s, fades out over about 0.5 s, and only then the
            // offer closes.
            _widgetNoResult.PlayForward();
            yield return new WaitForSeconds(2.5f);
            _widgetNoResult.PlayReverse();
            yield return new WaitForSeconds(0.5f);
            _videoInView = false;
            CloseNoContinue();
        }
    }
}
