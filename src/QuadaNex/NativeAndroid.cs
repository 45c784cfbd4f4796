/*
 * Handles Android dialogs, sharing, and the store and rating pages from one scene singleton. Init
 * swaps the inspector keys for localized text and subscribes to the package-check result.
 * RequestOpenFacebook stores the target app name, URL and callback and shows a confirm dialog. A
 * YES answer starts a package check, which ends by opening the stored URL.
 */
using System.IO;
using I2.Loc;
using UnityEngine;
using Sirenix.OdinInspector;

namespace QuadaNex
{
    public class NativeAndroid : MonoSingleton<NativeAndroid>
    {
        private enum EMethodType
        {
            Empty,
            Facebook
        };
        
        public delegate void Callback(bool result);

        [FoldoutGroup("Диалоговое окно перехода в фейсбук", expanded: false)]
        [SerializeField, InfoBox("Заголовок диалогового окна открытия фейсбука")]
        private string _openFacebookTitle = "EMPTY";
        
        [FoldoutGroup("Диалоговое окно перехода в фейсбук", expanded: false)]
        [SerializeField, InfoBox("Текст диалогового окна открытия фейсбука")]
        private string _openFacebookMessage = "EMPTY";
        
        [FoldoutGroup("Шаринг", expanded: false)]
        [SerializeField, InfoBox("Текс шарига")]
        private string _locolizedKeyShareHiScore = "EMPTY";

        private Callback _callback;
        private EMethodType _methodType;

        private AndroidDialog _dialog;
        private string _externalAppName;
        private string _fbURL;

        /// <summary>
        /// Init must run before any dialog or share text is used, or the raw keys are shown. Each
        /// call adds one more package-check subscription, and each subscription opens the URL once
        /// per check.
        /// </summary>
        public override void Init()
        {
            base.Init();
            _openFacebookTitle = ScriptLocalization.Get(_openFacebookTitle);
            _openFacebookMessage = ScriptLocalization.Get(_openFacebookMessage);
            _locolizedKeyShareHiScore = ScriptLocalization.Get(_locolizedKeyShareHiScore);
            AndroidNativeUtility.OnPackageCheckResult +=  OnUrCheckResultAction;
        }

        private void OnDialogClose(AndroidDialogResult result)
        {
            switch (result)
            {
                case AndroidDialogResult.YES:
                    OpenFacebook();
                    break;

                case AndroidDialogResult.NO:
                    Debug.Log("No button pressed");
                    break;
            }

            // The handler is removed after any result, so each dialog reports only once. A NO
            // answer leaves the callback uncalled.
            _dialog.ActionComplete -= OnDialogClose;
        }
        
        /// <summary>
        /// Both outcomes open the same stored URL, so the installed check does not change where the
        /// user lands.
        /// </summary>
        private void OnUrCheckResultAction(AN_PackageCheckResult result) {
            if (result.IsSucceeded) {
                Application.OpenURL(_fbURL);
            } else {
                Application.OpenURL(_fbURL);
            }
        }

        public void RequestOpenFacebook(Callback callback, string appName, string url)
        {
            _externalAppName = appName;
            _fbURL = url;

            _callback = callback;
            _methodType = EMethodType.Facebook;
            _dialog = AndroidDialog.Create(_openFacebookTitle, _openFacebookMessage);
            _dialog.ActionComplete += OnDialogClose;
        }

        /// <summary>
        /// The callback gets true right after the check is requested, before the check result or
        /// the URL opening arrives.
        /// </summary>
        public void OpenFacebook()
        {
            AndroidNativeUtility.Instance.CheckIsPackageInstalled(_externalAppName);

            if (_callback != null)
                _callback(true);
        } 

        public void ShareMedia(Texture2D shareTexture, bool hiScore)
        {
            // The localized text is used as a format string: placeholder {0} takes the current
            // score and {1} the Google Play address.
            string shareMessage = string.Format(_locolizedKeyShareHiScore, GUIController.Instance.Scores, URLS.Instance.GOOGLE_PLAY);
            AndroidSocialGate.StartShareIntent("Snake Balls", shareMessage, shareTexture, string.Empty);
        }

        public void OpenOtherApp(string storeID, string storeURL)
        {
            AppstoreHandler.Instance.openAppInStore(storeID, storeURL);
        }

        public void RateApp()
        {
            AndroidNativeUtility.OpenAppRatingPage(URLS.Instance.GOOGLE_PLAY);
        }        

        public void OpenMessage(string messageKey)
        {
            // The message is shown with an empty title and the localized text of the key.
            AndroidMessage.Create(string.Empty, ScriptLocalization.Get(messageKey));
        }
    }
}
