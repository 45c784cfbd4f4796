/*
 * Holds key names for tuning settings and counts quick repeated openings of the settings screen.
 * OnOpenSettings counts calls until a 3-second pause resets the count, and the 23rd call starts
 * the ad mediation test. Init writes initial data when no FIELD_COLUMNS key is stored, then loads.
 */
using UnityEngine;

namespace QuadaNex
{
	public class DebugSettings : MonoSingleton<DebugSettings>
	{
		//Public field
		public const string FIELD_COLUMNS = "FieldColumns";

		public const string FIELD_ROWSS = "FieldROWS";
		public const string SPEED_INITIAL = "SpeedInitial";
		public const string SPEED_INCREASE_START = "SpeedIncreaseStart";
		public const string SPEED_INCREASE_STEPS = "SpeedIncreaseSteps";
		public const string SPEED_MAX = "SpeedMax";
		public const string SPEED_ADDITION_VALUE = "SpeedAdditionValue";
		public const string RELEASE_BUILD = "ReleaseBuild";
		//Private field
		private int _fieldColumns;

		private int _fieldRows;
		private float _speedInitial;
		private int _speedIncreaseStart;
		private int _speedIncreseSteps;
		private float _speedMax;
		private float _speedAdditionValue;
		private bool _isReleaseBuildMediationtest;

		private int _counterOpenSettings;

		//public func
		public override void Init()
		{
			base.Init();
			if (!EncryptedPlayerPrefs.HasKey(FIELD_COLUMNS))
			{
				InitialiseAllData();
			}
			LoadAllData();
		}

		private void InitialiseAllData()
		{
		}

		private void LoadAllData()
		{
		}

		public void ResetToDefault()
		{
			InitialiseAllData();
			LoadAllData();
		}

		public void OnOpenSettings()
		{
			// Nothing is counted while the saved FirstRun value is 1, which GameController writes
			// among its defaults.
			if ((int) SavingData.GetData("FirstRun") == 1)
			{
				return;
			}
			// Restarting the 3-second coroutine on every call means the count resets only after a
			// pause. For example, 23 calls each less than 3 s apart reach the threshold.
			StopCoroutine("OpenSettingsCoroutine");
			StartCoroutine("OpenSettingsCoroutine");
			_counterOpenSettings++;
			if (_counterOpenSettings >= 23)
			{
				// In a non-test build the test fires once per instance and RELEASE_BUILD is saved
				// as 1. In a test build the counter resets, so every further 23 quick calls fire
				// it again.
				if (!GameController.Instance._testBuild && !_isReleaseBuildMediationtest)
				{
					AdsController.Instance.MediationTest();
					_isReleaseBuildMediationtest = true;
					SavingData.SetData(RELEASE_BUILD, 1);
				}
				else if (GameController.Instance._testBuild)
				{
					AdsController.Instance.MediationTest();
					_counterOpenSettings = 0;
				}

				StopCoroutine("OpenSettingsCoroutine");
			}
		}

		//Coroutine
		private System.Collections.IEnumerator OpenSettingsCoroutine()
		{
			yield return new WaitForSeconds(3f);
			_counterOpenSettings = 0;
		}
	}
}
