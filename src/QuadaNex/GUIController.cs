/*
 * Drives the menu and in-game HUD. It starts a round from the play button, tracks the score
 * against the best score saved under "BestScore", and at game over chooses between the video
 * continue offer in ContinueGame and a return to the menu. Each return to the menu advances the
 * saved background colour, counts toward interstitial and promo ads and asks LevelsManager to
 * change level. Screen transitions are named tweener groups played on GUIAnimator, with "Other"
 * variants when OtherGames shows its button. Start caches the singletons and child components the
 * other methods use, and Update handles Escape per game state.
 */
using System.Collections;
using UnityEngine;
using Sirenix.OdinInspector;

namespace QuadaNex
{
    public class GUIController : MonoSingleton<GUIController>
    {
        #region objects
        [FoldoutGroup("Объекты, трансформы, префабы"), InfoBox("Лейбл очков")] [SerializeField]
        private UILabel _scoresLabel;
        /// <summary>
        /// The blink component, crown sprite and crown tween are found in Start on the score label
        /// and its first child, so that child must stay first in the hierarchy.
        /// </summary>
        private BlinkSprite _scoresBlinkSprite;
        private UISprite _scoresCrownSprite;
        private TweenAlpha _scoresCrownTweenAlpha;

        [FoldoutGroup("Объекты, трансформы, префабы"), InfoBox("Лейбл хайскоров нормальный")]
        [SerializeField]
        private UILabel _hiScoreNormalLabel;
        private UISprite _hiScoreNormalSprite;

        [FoldoutGroup("Объекты, трансформы, префабы"), InfoBox("Лейбл хайскоров при рекорде")]
        [SerializeField]
        private UILabel _hiScoreRecordLabel;

        [FoldoutGroup("Объекты, трансформы, префабы"), InfoBox("Стандартный цвет хискоров")]
        [SerializeField]
        private Color _hiScoreNormalColor;
        [FoldoutGroup("Объекты, трансформы, префабы"), InfoBox("Цвет хискоров при рекорде")]
        [SerializeField]
        private Color _hiScoreRecordlColor;

        /// <summary>
        /// Best score loaded in Start; it only changes in GameOver after a record round, so during
        /// play it stays the mark to beat.
        /// </summary>
        private int _hiScores;
        /// <summary>
        /// Set once per round when the score passes the best; StartGame clears it.
        /// </summary>
        private bool _hiScoresFlag;

        [FoldoutGroup("Объекты, трансформы, префабы"), InfoBox("Внутренний спрайт кнопки играть")] [SerializeField]
        private UISprite _playButtonSprite;

        [FoldoutGroup("Объекты, трансформы, префабы"), InfoBox("Партиклы хискоров")] [SerializeField]
        private ParticleSystem[] _hiScoreParticles;

        [FoldoutGroup("Объекты, трансформы, префабы"), InfoBox("Панель подсказки")] [SerializeField]
        private UIPanel _howtoPanel;
        private TweenPosition _howtoHandTweenPosition;

        [FoldoutGroup("Объекты, трансформы, префабы"), InfoBox("твинальфа кнопки шары")]
        [SerializeField]
        private TweenAlpha _shareButtonTweenAlpha;

        [FoldoutGroup("Твинеры для извенения цвета фона"), InfoBox("Список твинеров фона (NGUI)")]
        [SerializeField]
        private TweenColor[] _backgroundsTweenColors;

        [FoldoutGroup("Твинеры для извенения цвета фона"), InfoBox("Список твинеров фона (TK2D)")]
        [SerializeField]
        private TweenColortk2d[] _backgroundsTweenColortk2Ds;

        [FoldoutGroup("Твинеры для извенения цвета фона"), InfoBox("Твинер камеры")]
        [SerializeField]
        private TweenColorCamera _cameraTweenColor;

        /// <summary>
        /// Index into ColorManager's _guiColors and _guiShadowyColors, saved as "EnvironmentColor"
        /// and wrapped to 0 past the end of _guiColors.
        /// </summary>
        private int _currentBackgroundColor;

        /// <summary>
        /// Allows at most one continue offer per round: StartGame sets it, GameOver clears it on
        /// every path, and Escape during play clears it before ending the round.
        /// </summary>
        private bool _continueGameEnabled;

        #endregion
        #region core
        public int Scores { get; private set; }
        public bool ContinueGameEnabled
        {
            get
            {
                return _continueGameEnabled;
            }
        }
        /// <summary>
        /// Start sets this to _interstitialPeriod, so the first AdsManager call already reaches the
        /// period and shows an interstitial.
        /// </summary>
        private int _interstitialCounter;
        /// <summary>
        /// Start sets this to -1, so the first promo needs one more counted game over than later
        /// ones.
        /// </summary>
        private int _promoCounter;
        /// <summary>
        /// Set when AdsManager schedules the promo; while set, the menu skips the other-games
        /// variant, and StartGame clears it.
        /// </summary>
        private bool _promoIsShow;
        private bool _showOtherGamesButton;

        private GameController _gameController;
        private GUIAnimator _guiAnimator;
        private ContinueGame _continueGame;
        private ColorManager _colorManager;
        private LevelsManager _levelmaManager;

        [FoldoutGroup("Рекламные настройки"), InfoBox("Частота появления межстранички")] [SerializeField]
        private int _interstitialPeriod = 3;
        [FoldoutGroup("Рекламные настройки"), InfoBox("Частота появления межстранички")] [SerializeField]
        private int _promoPeriod = 3;

        private Texture2D _shareTexture;

        [FoldoutGroup("Настройки для хард кнопок"), InfoBox("Твинальфа коллайдер загородки")] [SerializeField]
        private TweenAlpha _panelColliderTweenAlpha;
        /// <summary>
        /// One two-second wait created in Start and reused by every EscapeButtonCoroutine run.
        /// </summary>
        private WaitForSeconds _wfsEscapeButton;
        private bool _escapeButtonIsBussy;

        #endregion
        #region Init
        void Start()
        {
            _hiScores = SavingData.GetData("BestScore");
            // The normal best-score label's first child must hold a UISprite; StartGame and
            // GameOver recolour it.
            _hiScoreNormalSprite = _hiScoreNormalLabel.transform.GetChild(0).GetComponent<UISprite>();

            if (_hiScores > 0)//если рекорд больше 0, то присутствует
            {
                _hiScoreNormalLabel.alpha = 1;
            }

            // Scores is still 0 here, so this mostly writes the two labels.
            UpdateScore();
            _scoresBlinkSprite = _scoresLabel.GetComponent<BlinkSprite>();
            _scoresCrownSprite = _scoresLabel.transform.GetChild(0).GetComponent<UISprite>();
            _scoresCrownTweenAlpha = _scoresCrownSprite.GetComponent<TweenAlpha>();

            _howtoHandTweenPosition = _howtoPanel.transform.GetChild(0).GetComponent<TweenPosition>();

            _gameController = MonoSingleton<GameController>.Instance;
            _guiAnimator = MonoSingleton<GUIAnimator>.Instance;
            _continueGame = MonoSingleton<ContinueGame>.Instance;
            _colorManager = MonoSingleton<ColorManager>.Instance;
            _levelmaManager = MonoSingleton<LevelsManager>.Instance;

            _currentBackgroundColor = SavingData.GetData("EnvironmentColor", 0);

            // Passing false replays the tweens toward the saved colour without moving the index,
            // so the scene opens on the colour saved last time.
            ChangeBackgroundColor(false);

            _promoCounter = -1;

            // One screen-sized RGB texture is allocated here and reused by every share capture,
            // keeping the screen size read at Start.
            _shareTexture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);

            _wfsEscapeButton = new WaitForSeconds(2f);

            _interstitialCounter = _interstitialPeriod;
        }
        #endregion
        #region Update
        void Update()
        {
            // While the busy flag is set, Escape presses are ignored.
            if (!_escapeButtonIsBussy)
            {
                if (Input.GetKeyDown(KeyCode.Escape))
                {
                    //Проверяем режим игры
                    Debug.Log(_gameController.GameState);
                    switch (_gameController.GameState)
                    {
                        case EGameState.Menu:
                            Application.Quit();
                            // The two-second busy coroutine still starts after the quit call,
                            // blocking repeated presses.
                            StartCoroutine(EscapeButtonCoroutine());
                            break;

                        case EGameState.GameWait:
                            // The flag is cleared before ending the round, so a GameOver that
                            // follows offers no video continue.
                            _continueGameEnabled = false;
                            MonoSingleton<BallsTrap>.Instance.GameOver();
                            StartCoroutine(EscapeButtonCoroutine());
                            break;

                        case EGameState.GameOver:
                            // At game over Escape closes the continue offer and does not set the
                            // busy flag; other states ignore Escape.
                            CloseContinueAfterGameover();
                            break;
                    }
                }
            }
        }
        public IEnumerator EscapeButtonCoroutine()
        {
            _escapeButtonIsBussy = true;
            _panelColliderTweenAlpha.Toggle();
            yield return _wfsEscapeButton;
            _escapeButtonIsBussy = false;
        }

        #endregion
        //начало игры

        private void StartGame()
        {
            //выключаем надпись play
            if (_showOtherGamesButton)
            {
                // The "GameOther" group is used when the previous menu showed the other-games
                // button, and that flag is reset with it.
                _showOtherGamesButton = false;
                _guiAnimator.PlayTweenersGroup("GameOther");
            }
            else
            {
                _guiAnimator.PlayTweenersGroup("Game");
            }

            // Clearing the promo flag and hiding the square promo lets the next game over consider
            // the other-games button again.
            _promoIsShow = false;
            MonoSingleton<AdsController>.Instance.KetchappSquareHide();

            _continueGameEnabled = true;
            _shareButtonTweenAlpha.enabled = false;
            _shareButtonTweenAlpha.value = 1;
            _hiScoreRecordLabel.GetComponent<TweenAlpha>().enabled = false;
            _hiScoreRecordLabel.alpha = 0;
            _hiScoreNormalSprite.color = Color.black;

            if (_hiScores > 0)
            {
                _hiScoreNormalLabel.color = _hiScoreNormalColor;

                // The "LevelIsFlip" setting puts the best label at x -250 when 0 and at x 250
                // otherwise; GameOver centres it at x 0 when no record was set.
                if (SavingData.GetData("LevelIsFlip", 0) == 0)
                {
                    _hiScoreNormalLabel.transform.localPosition = new Vector3(-250, -40, 0);
                }
                else
                {
                    _hiScoreNormalLabel.transform.localPosition = new Vector3(250, -40, 0);
                }
            }
            else
            {
                _hiScoreNormalLabel.alpha = 0;
            }

            _scoresCrownTweenAlpha.enabled = false;
            _scoresCrownSprite.alpha = 0;
            _hiScoresFlag = false;

            _scoresLabel.text = "0";
            Scores = 0;

            // GameWait is set before the balls and the path start, so OnPlayButton now ignores
            // presses and Escape ends the round.
            _gameController.GameState = EGameState.GameWait;

            BallsTrap._gameOver = false;

            //создаем мячики
            MonoSingleton<BallsFactory>.Instance.StartGame();
            //стартуем уровень :)
            _levelmaManager.CurrentBezierPath.StartGame();
        }
        #region scores
        public void AddScore(int value)
        {
            _scoresLabel.alpha = 1;
            Scores += value;
            UpdateScore();

            if (Scores > _hiScores)
            {
                // When there was no saved best, the flag is set quietly: a first-ever score gets
                // no crown, blink, sounds or particles, yet GameOver still treats it as a record.
                if (_hiScores == 0)
                {
                    _hiScoresFlag = true;
                }

                // The celebration runs once per round: with a best of 10, reaching 11 hides the
                // normal label, shows the crown, blinks the score for 2 s, plays the sounds and
                // restarts each particle system; reaching 12 later repeats nothing.
                if (!_hiScoresFlag)
                {
                    _hiScoreNormalLabel.alpha = 0;
                    _scoresCrownSprite.alpha = 1;
                    _scoresBlinkSprite.StartBlink(2);
                    _hiScoresFlag = true;
                    MonoSingleton<SoundController>.Instance.PlayClip(11);
                    MonoSingleton<SoundController>.Instance.PlayOneShotClip(7, 1, 1.0f);
                    MonoSingleton<SoundController>.Instance.PlayOneShotClip(7, 1, 1.4f);
                    foreach (ParticleSystem particle in _hiScoreParticles)
                    {
                        particle.Clear();
                        particle.Play();
                    }
                }
            }
        }

        public void UpdateScore()
        {
            _scoresLabel.text = Scores.ToString();
            _hiScoreNormalLabel.text = _hiScores.ToString();
            // The saved best is rewritten on each update while the round beats it, but _hiScores
            // and its label keep the old value until GameOver; a best of 10 and a score of 12
            // saves 12 while the label still shows 10.
            if (Scores > _hiScores)
            {
                SavingData.SetData("BestScore", Scores);
            }
        }

        #endregion
        #region gameover
        public void GameOver()
        {
            _gameController.GameState = EGameState.GameOver;
            _playButtonSprite.spriteName = "s_b_replay";

            HideHowto();
            if (_hiScoresFlag)
            {
                _hiScoreNormalLabel.alpha = 0;
                _hiScoreRecordLabel.alpha = 1;
                _shareButtonTweenAlpha.Toggle();

                // The in-memory best catches up with the round's score only here, before it is
                // submitted and the labels refresh.
                _hiScores = Scores;

                MonoSingleton<SocialController>.Instance.SubmitScore(Scores);
                UpdateScore();
            }
            else
            {
                // Without a record the normal best label is centred and tinted with the record
                // colour; ContinueAfterGameover undoes this if the round resumes.
                _hiScoreNormalLabel.transform.localPosition = new Vector3(0, -40, 0);
                _hiScoreNormalLabel.color = _hiScoreRecordlColor;
                _hiScoreNormalSprite.color = _hiScoreRecordlColor;
            }

            // The offer needs both the per-round flag and a ready video. On that path the colour
            // change, ads, menu and level change wait until CloseContinueAfterGameover runs, and
            // are skipped if ContinueAfterGameover resumes the round.
            if (_continueGameEnabled && _continueGame.CheckContinue())
            {
                //запускаем панель предложения про рекламу и обратный отсчёт
                _continueGame.ShowPanel();
                _guiAnimator.PlayTweenersGroup("Continue");
            }
            else
            {
                if (_hiScoresFlag)
                {
                    _scoresCrownTweenAlpha.Toggle();
                    _hiScoreRecordLabel.GetComponent<TweenAlpha>().Toggle();
                }

                ChangeBackgroundColor(true);
                AdsManager();

                // The other-games variant is considered only when AdsManager, just above, did not
                // schedule a promo.
                if (!_promoIsShow)
                {
                    if (MonoSingleton<OtherGames>.Instance.ShowButton())
                    {
                        _showOtherGamesButton = true;
                        _guiAnimator.PlayTweenersGroup("MenuOther");
                    }
                    else
                    {
                        _guiAnimator.PlayTweenersGroup("Menu");
                    }
                }
                else
                {
                    _guiAnimator.PlayTweenersGroup("Menu");
                }

                MonoSingleton<LevelsManager>.Instance.ChangeLevel();
            }
            // Cleared on every path, so a later GameOver in the same round, after a continue, goes
            // straight to the menu.
            _continueGameEnabled = false;
        }
        #endregion
        #region Continue
        public void ContinueAfterGameover()
        {
            // Offsets the increment AdsManager makes when this round finally ends, so a continued
            // round does not advance the interstitial count: 1 becomes 0 here and returns to 1 at
            // the later close.
            _interstitialCounter--;
            _hiScoreRecordLabel.GetComponent<TweenAlpha>().enabled = false;
            _hiScoreRecordLabel.alpha = 0;

            // Without a record, undoes GameOver's centring and tint and restores the StartGame
            // placement.
            if (!_hiScoresFlag)
            {
                _hiScoreNormalSprite.color = Color.black;
                _hiScoreNormalLabel.color = _hiScoreNormalColor;
                if (SavingData.GetData("LevelIsFlip", 0) == 0)
                {
                    _hiScoreNormalLabel.transform.localPosition = new Vector3(-250, -40, 0);
                }
                else
                {
                    _hiScoreNormalLabel.transform.localPosition = new Vector3(250, -40, 0);
                }
            }

            _guiAnimator.PlayTweenersGroup("ContinueGame");

            _levelmaManager.CurrentBezierPath.ContinueGame();
        }

        public void CloseContinueAfterGameover()
        {
            // The countdown is stopped first so it cannot call back here through CloseNoContinue
            // when the offer is closed by button or Escape.
            MonoSingleton<ContinueGame>.Instance.StopCounter();
            AdsManager();

            if (!_promoIsShow)
            {
                if (MonoSingleton<OtherGames>.Instance.ShowButton())
                {
                    _showOtherGamesButton = true;
                    _guiAnimator.PlayTweenersGroup("ContinueOverOther");
                }
                else
                {
                    _guiAnimator.PlayTweenersGroup("ContinueOver");
                }
            }
            else
            {
                _guiAnimator.PlayTweenersGroup("ContinueOver");
            }

            MonoSingleton<LevelsManager>.Instance.ChangeLevel();
            ChangeBackgroundColor(true);


            // Mirrors GameOver's branch without an offer, using the ContinueOver groups, and also
            // calls MoveToDestroyAll on the current path.
            if (_hiScoresFlag)
            {
                _scoresCrownTweenAlpha.Toggle();
                _hiScoreRecordLabel.GetComponent<TweenAlpha>().Toggle();
            }

            _levelmaManager.CurrentBezierPath.MoveToDestroyAll();
        }

        #endregion
        #region Background color

        private void ChangeBackgroundColor(bool changeColor = true)
        {
            foreach (TweenColor current in _backgroundsTweenColors)
            {
                // Each tween starts from its previous target, so colours blend from the last
                // applied colour to the one at the current index.
                current.from = current.to;
                current.to = _colorManager._guiColors[_currentBackgroundColor];
                current.ResetToBeginning();
                current.PlayForward();
            }

            foreach (TweenColortk2d current in _backgroundsTweenColortk2Ds)
            {
                current.from = current.to;
                // The shadowy palette uses the same index, which wraps by _guiColors.Length, so it
                // needs at least as many entries as _guiColors.
                current.to = _colorManager._guiShadowyColors[_currentBackgroundColor];
                current.ResetToBeginning();
                current.PlayForward();
            }

            _cameraTweenColor.from = _cameraTweenColor.to;
            _cameraTweenColor.to = _colorManager._guiColors[_currentBackgroundColor];
            _cameraTweenColor.ResetToBeginning();
            _cameraTweenColor.PlayForward();

            // The index advances after the colours are applied: with four colours, index 3 applies
            // colour 3, then wraps to 0, and 0 is saved for the next game over.
            if (!changeColor)
            {
                return;
            }

            _currentBackgroundColor++;
            if (_currentBackgroundColor >= _colorManager._guiColors.Length)
            {
                _currentBackgroundColor = 0;
            }

            SavingData.SetData("EnvironmentColor", _currentBackgroundColor);
        }
        #endregion

        private void AdsManager()
        {
            // With both periods at 3, successive calls go: interstitial at once; counter 1, promo
            // 0; counter 2, promo 1; interstitial; counter 1, promo 2; counter 2, promo 3, which
            // shows the promo and resets it to 0.
            _interstitialCounter++;
            if (_interstitialCounter >= _interstitialPeriod)
            {
                _interstitialCounter = 0;
                MonoSingleton<AdsController>.Instance.ShowInterstitial();
            }

            // The promo is counted only on calls that did not just show an interstitial.
            if (_interstitialCounter != 0)
            {
                _promoCounter = _promoCounter + 1;
                if (_promoCounter >= _promoPeriod)
                {
                    _promoCounter = 0;
                    _promoIsShow = true;
                    StartCoroutine(ShowTelbetorPromo());
                }
            }
        }

        private IEnumerator ShowTelbetorPromo()
        {
            // The square promo appears 0.8 s after it is scheduled.
            yield return new WaitForSeconds(0.8f);
            MonoSingleton<AdsController>.Instance.KetchappSquareShow();
        }

        #region callbacks and utils
        public void ShowHowto()
        {
            _howtoPanel.alpha = 1;
            _howtoHandTweenPosition.ResetToBeginning();
            _howtoHandTweenPosition.PlayForward();
        }

        public void HideHowto()
        {
            _howtoPanel.alpha = 0;
            // Disabling the tween freezes the hand where it is; ShowHowto resets it and plays it
            // from the start.
            _howtoHandTweenPosition.enabled = false;
        }

        public void OnPlayButton()
        {
            // Presses outside the Menu state are ignored, so a running round cannot be restarted.
            if (_gameController.GameState == EGameState.Menu)
            {
                StartGame();
            }
        }

        public void OnContinueGameButton()
        {
            _continueGame.ShowVideoReward();
        }

        public void OnCloseContinueGameButton()
        {
            CloseContinueAfterGameover();
        }

        public void OnRateButton()
        {
            MonoSingleton<NativeAndroid>.Instance.RateApp();
        }

        public void OnLeaderboardsButton()
        {
            MonoSingleton<SocialController>.Instance.ShowLeaderboard();
        }

        public void OnFacebookButton()
        {
            MonoSingleton<NativeAndroid>.Instance.RequestOpenFacebook(null, "com.facebook.katana", "fb://facewebmodal/f?href=" + MonoSingleton<URLS>.Instance.PUBLISHER_FB);
        }

        public void OnShareButton()
        {
            StartCoroutine(ShareTextureGenerate());
        }

        IEnumerator ShareTextureGenerate()
        {
            // ReadPixels needs the frame fully rendered, so the capture waits for the end of the
            // frame.
            yield return new WaitForEndOfFrame();
            // Copies the whole current screen into the texture sized in Start.
            _shareTexture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);

            for (int i = 0; i < 15; i++)
            {
                yield return null;
            }

            // Apply uploads the pixels read 15 frames earlier before the texture is shared.
            _shareTexture.Apply();
            MonoSingleton<NativeAndroid>.Instance.ShareMedia(_shareTexture, true);
        }
        #endregion
    }

}
