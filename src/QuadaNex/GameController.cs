/*
 * Sets up the game at start-up. Init caps the frame rate at 60, configures encrypted preferences
 * from the inspector keys, and then checks the save. If a game version is stored, it raises that
 * version to _currentVersion; otherwise it writes the default save values. Start sets the static
 * _gameIsRun flag.
 */
using Sirenix.OdinInspector;
using UnityEngine;

namespace QuadaNex
{
	public class GameController : MonoSingleton<GameController>
	{
		//Public field

		public EGameState GameState { get; set; }

		[InfoBox("Сборка с тестовыми данными (хейзапа, геймцентра, инапов)", InfoMessageType.Warning)]
		public bool _testBuild;

		[InfoBox("Сбросить все данные при следующем запуске", InfoMessageType.Warning)]
		public bool _resetAllData;

		[FoldoutGroup("Настройка безопасности сохранений")]
		[InfoBox("Главный ключ шифрования", InfoMessageType.None)]
		[SerializeField]
		private string _playerPrefsPrivatKey;

		[FoldoutGroup("Настройка безопасности сохранений")]
		[InfoBox("Список ключей шифрования", InfoMessageType.None)]
		[SerializeField]
		private string[] _playerPrefsKeys;

		[InfoBox("Текущая версия игры", InfoMessageType.None)]
		[SerializeField]
		private int _currentVersion = 1;

		[InfoBox("Количество скинов", InfoMessageType.None)]
		[SerializeField]
		private int _totalSkins = 10;

		public static bool _gameIsRun;

		//public func
		public override void Init()
		{
			base.Init();
			Application.targetFrameRate = 60;
			CheckSaveData();
		}

		private void Start()
		{
			_gameIsRun = true;
		}

		private void CheckSaveData()
		{
			EncryptedPlayerPrefs.SetPrivatKey = _playerPrefsPrivatKey;
			// The key array is copied in before the HasKey check below, so that lookup already
			// uses these keys.
			EncryptedPlayerPrefs.keys = new string[_playerPrefsKeys.Length];
			for (var i = 0; i < _playerPrefsKeys.Length; i++)
			{
				EncryptedPlayerPrefs.keys[i] = _playerPrefsKeys[i];
			}

			if (EncryptedPlayerPrefs.HasKey("GameVersion"))
			{
				// The stored version is only raised, never lowered; a build with a smaller
				// _currentVersion leaves the saved value unchanged.
				if (_currentVersion > EncryptedPlayerPrefs.GetInt("GameVersion"))
				{
					EncryptedPlayerPrefs.SetInt("GameVersion", _currentVersion);
				}
			}
			else
			{
				//Пишем данные по умолчанию 
				SavingData.SetData("CounterSteps", 4321);
				SavingData.SetData("GameVersion", _currentVersion);
				SavingData.SetData("FirstRun", 1);
				SavingData.SetData("SoundEnable", 1);
				SavingData.SetData("MusicEnable", 1);
				SavingData.SetData("EnvironmentColor", 0);
				SavingData.SetData("BestScore", 0);
				SavingData.SetData("Coins", 0);
				SavingData.SetData("TotalSkins", _totalSkins);
				SavingData.SetData("OpenSkins", generateEmptySkinsList());
				SavingData.SetData("SpinnerIsUse", 1);
				SavingData.SetData("NightMode", 0);
			}
		}

		private string generateEmptySkinsList()
		{
			//По умолчанию всегда 1 скин открытым лежит
			var emptyList = "1";
			// Starts from one open skin and appends ",0" for each remaining skin. For example,
			// _totalSkins 4 gives "1,0,0,0", and 1 or fewer gives just "1".
			for (var i = 1; i < _totalSkins; i++)
			{
				emptyList = string.Format("{0},{1}", emptyList, 0);
			}

			return emptyList;
		}
	}
}
