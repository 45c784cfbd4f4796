/*
 * Chooses which level layout is shown and saves that choice. _levelData is split in half: base
 * levels come first and their flipped versions second, so the index is the level number, plus half
 * the length when the level is flipped. Start restores the number and the flip flag from
 * SavingData. ChangeLevel runs a coroutine that fades the path, moves the old bezier path off
 * screen, activates the next path and positions the cannon and the trap.
 */
using UnityEngine;
using System.Collections;
using Sirenix.OdinInspector;

namespace QuadaNex
{
    public class LevelsManager : MonoSingleton<LevelsManager>
    {
        [InfoBox("Прокручивать только один уровень")] [SerializeField] private bool _playOnlyOneLevel; 
        [FoldoutGroup("Настройки уровней")][SerializeField][InfoBox("Список уровней")] LevelData[] _levelData;
        [FoldoutGroup("Настройки уровней")] [SerializeField] [InfoBox("спрайт пути")] private tk2dSprite _pathSprite;
        private TweenAlphatk2d _pathTweenAlpha;

        [FoldoutGroup("Настройки уровней")][SerializeField][InfoBox("Трансформ точки стрельбы")] Transform _canonTransform;
        [FoldoutGroup("Настройки уровней")][SerializeField][InfoBox("Трансформ конца пути")] Transform _trapTransform;
        
		private int _numberCurrentLevel;
        [FoldoutGroup("Настройки уровней")][SerializeField][InfoBox("Лейбл кнопки переключения уровней")] UILabel _numberCurrentLevelLabel;
        private BezierPathController _currentBezierPath;
        public BezierPathController CurrentBezierPath { get { return _currentBezierPath; } }

        private int _halfLevels;
        private bool _isFlipLevel;

        private void Start()
        {
            _pathTweenAlpha = _pathSprite.GetComponent<TweenAlphatk2d>();
            // This is integer division, so with an odd count the switching coroutines never reach
            // the last entry.
            _halfLevels = _levelData.Length / 2;
			// Starting at -1 keeps SetLevelData from returning early when the saved level is 0.
			_numberCurrentLevel = -1;

            _isFlipLevel = SavingData.GetData("LevelIsFlip", 0) == 1;
            SetLevelData(SavingData.GetData("CurrentLevel", 0));
            RecalculateLevelData(_numberCurrentLevel + (_isFlipLevel ? _halfLevels : 0));
        }

        /// <summary>
        /// Updates the number, the label and the saved value, and moves an active path off screen.
        /// The layout itself is only loaded by RecalculateLevelData. Passing the current number
        /// again does nothing.
        /// </summary>
        public void SetLevelData(int number)
        {
			if (number == _numberCurrentLevel) return;
			_numberCurrentLevel = number;
            _numberCurrentLevelLabel.text = _numberCurrentLevel.ToString();
            if (CurrentBezierPath != null)
            {
                WipeLevelData();
            }
            SavingData.SetData("CurrentLevel", _numberCurrentLevel);
        }

        private void WipeLevelData()
        {
            // Levels are hidden by moving their path to (-100,-100,-100) rather than by disabling
            // it.
            _currentBezierPath.transform.position = new Vector3(-100, -100, -100);
        }

        private void RecalculateLevelData(int levelNumber)
        {
            _currentBezierPath = _levelData[levelNumber]._bezierPath;
            _currentBezierPath.transform.position = Vector3.zero;
            _currentBezierPath.Initialize();
            _pathSprite.SetSprite(_levelData[levelNumber]._pathSpriteName);
            _pathSprite.FlipX = _levelData[levelNumber]._flipSprite;
            _pathSprite.Build();
            _trapTransform.position = _levelData[levelNumber]._positionTrap;
            _canonTransform.position = _levelData[levelNumber]._positionCanon;

        }

        public void ChangeLevel()
        {
            if (_playOnlyOneLevel)
            {
                StartCoroutine(SwitchToFlipLevel());
            }
            else
            {
                StartCoroutine(SwitchTonextLevel());
            }
        }

        public IEnumerator SwitchTonextLevel()
        {
            yield return new WaitForSeconds(1f);
            _pathTweenAlpha.Toggle();
            yield return new WaitForSeconds(0.5f);
            WipeLevelData();
            // The number only advances when leaving a flipped level, so each level is played
            // normal and then flipped. With 6 entries the indices run 0, 3, 1, 4, 2, 5 and then
            // wrap to 0.
            if (_isFlipLevel)
            {
                _numberCurrentLevel++;
                if (_numberCurrentLevel >= _halfLevels) _numberCurrentLevel = 0;
                _numberCurrentLevelLabel.text = _numberCurrentLevel.ToString();
            }
            _isFlipLevel = !_isFlipLevel;
            RecalculateLevelData(_numberCurrentLevel + (_isFlipLevel ? _halfLevels : 0));
            SavingData.SetData("LevelIsFlip", _isFlipLevel ? 1 : 0);
            SavingData.SetData("CurrentLevel", _numberCurrentLevel);
        }

        public IEnumerator SwitchToFlipLevel()
        {
            // Uses the same fade timing as SwitchTonextLevel, but only toggles between one level
            // and its flipped version and leaves the saved number unchanged.
            yield return new WaitForSeconds(1f);
            _pathTweenAlpha.Toggle();
            yield return new WaitForSeconds(0.5f);
            WipeLevelData();
            _isFlipLevel = !_isFlipLevel;
            RecalculateLevelData(_numberCurrentLevel + (_isFlipLevel ? _halfLevels : 0));
            SavingData.SetData("LevelIsFlip", _isFlipLevel ? 1 : 0);
        }

        /// <summary>
        /// There is one inspector entry per layout, holding the path, the path sprite name and flip
        /// flag, and the world positions of the cannon and the trap.
        /// </summary>
        [System.Serializable]
        private class LevelData
        {
            [InfoBox("Кривая уровня")]
            public BezierPathController _bezierPath;
            [InfoBox("Имя спрайта пути")]
            public string _pathSpriteName;
            [InfoBox("Кривая уровня")]
            public bool _flipSprite;
            [InfoBox("Позиция точки стрельбы")]
            public Vector3 _positionCanon;
            [InfoBox("Позиция конца игры")]
			public Vector3 _positionTrap;
        }
    }
}
