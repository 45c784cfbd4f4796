/*
 * A scene singleton for iOS that keeps localized dialog and share text and logs app lifecycle
 * events. Init replaces each inspector key with its localized text, so the fields hold keys only
 * until Init has run.
 */
using I2.Loc;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Sirenix.OdinInspector;

namespace QuadaNex
{
    public class NativeIOS : MonoSingleton<NativeIOS>
    {
        private enum EMethodType
        {
            Empty,
            Facebook
        };
        
        public delegate void Callback(bool result);

        [FoldoutGroup("Диалоговое окно открыть фейсбук", expanded: false)]
        [SerializeField, InfoBox("Заголовок диалогового окна открытия фейсбука")]
        private string _openFacebookTitle = "EMPTY";
        
        [FoldoutGroup("Диалоговое окно открыть фейсбук", expanded: false)]
        [SerializeField, InfoBox("Текст диалогового окна открытия фейсбука")]
        private string _openFacebookMessage = "EMPTY";
        
        [FoldoutGroup("Шаринг", expanded: false)]
        [SerializeField, InfoBox("Текс шарига")]
        private string _locolizedKeyShareHiScore = "EMPTY";

        private Callback _callback;
        private EMethodType _methodType;

        private IOSDialog _dialog;

        public override void Init()
        {
            base.Init();
            _openFacebookTitle = ScriptLocalization.Get(_openFacebookTitle);
            _openFacebookMessage = ScriptLocalization.Get(_openFacebookMessage);
            _locolizedKeyShareHiScore = ScriptLocalization.Get(_locolizedKeyShareHiScore);
        }

        /// <summary>
        /// Both results are ignored. The handler removes itself, so it runs once for each dialog it
        /// was attached to.
        /// </summary>
        private void onDialogClose(IOSDialogResult result)
        {
            switch (result)
            {
                case IOSDialogResult.RESULT_OK:
                    break;

                case IOSDialogResult.RESULT_CANCEL:
                    break;
            }

            _dialog.OnComplete -= onDialogClose;
        }

        /// <summary>
        /// These two handlers only write to the log and change no state.
        /// </summary>
        private void HandleOnApplicationDidEnterBackground()
        {
            Debug.Log("ATENTION!!! Game in background");
        }

        private void HandleOnApplicationDidBecomeActive()
        {
            Debug.Log("ATENTION!!! Game nn become");
        }
    }
}
