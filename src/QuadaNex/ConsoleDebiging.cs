/*
 * Registers static developer-console commands when this singleton initializes. Each method marked
 * with CommandHandler becomes a console command. The commands wipe saved preferences and reload
 * the first scene, trigger the ad mediation test, show or hide the promo square, or log the screen
 * size.
 */
using Opencoding.CommandHandlerSystem;
using Opencoding.Console;
using UnityEngine;
using UnityEngine.SceneManagement;
using CommandHandlers = Opencoding.CommandHandlerSystem.CommandHandlers;

namespace QuadaNex
{
    public class ConsoleDebiging : MonoSingleton<ConsoleDebiging>
    {
        public override void Init()
        {
            base.Init();
            // Passing the type lets the console system find the static handler methods declared
            // below.
            CommandHandlers.RegisterCommandHandlers(typeof(ConsoleDebiging));
        }

        [CommandHandler(Description = "Сброс всех данных")]
        private static void ResetAllData()
        {
            PlayerPrefs.DeleteAll();
            // Reloads scene 0 after the preferences are wiped, so start-up code runs again against
            // empty data.
            SceneManager.LoadScene(0);
        }

        [CommandHandler(Description = "Проверка рекламы Heyzap")]
        private static void MediationTest()
        {
            AdsController.Instance.MediationTest();
        }

        [CommandHandler(Description = "Показать кетчап промо (позиция по Х, позиция по У)")]
        // ReSharper disable once UnusedMember.Local
        private static void KetchappSquareShow(float xPos, float yPos)
        {
            // Coordinates go straight to the promo helper; the parameterless variant below goes
            // through AdsController instead.
            KetchappPromo.ShowKetchappSquare(xPos, yPos);
        }

        [CommandHandler(Description = "Показать кетчап промо")]
        private static void KetchappSquareShowWOPosition()
        {
            AdsController.Instance.KetchappSquareShow();
        }

        [CommandHandler(Description = "Убрать кетчап промо")]
        private static void KetchappSquareHide()
        {
            KetchappPromo.RemoveKetchappSquare();
            KetchappPromo.FetchKetchappSquare();
        }

        [CommandHandler(Description = "Показать разрешение экрана")]
        private static void GetScreenResolution()
        {
            Debug.Log(string.Format("Screen resolution {0} * {1}", Screen.height, Screen.width));
        }

        [System.Serializable]
        private struct SkinElement
        {
            public UIButton button;
            public UITexture sprite;
        }
    }
}
