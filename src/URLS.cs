/*
 * Holds store IDs, no-ads purchase product IDs, leaderboard IDs, lists about other apps and social
 * profile links as public strings on a MonoSingleton<URLS> component, so they are set in the
 * inspector and not in code. Odin's FoldoutGroup attributes sort them into panels: shared bundle
 * names, App Store, Google Play, social networks, and one test-build set for each store. No method
 * here reads, checks or changes any field.
 */
using Sirenix.OdinInspector;
using UnityEngine;

public class URLS : MonoSingleton<URLS>
{
    
    /// <summary>
    /// The Apple and Google bundle identifiers are separate fields and can differ.
    /// </summary>
    [FoldoutGroup("Общие данные")]
    [InfoBox("Бандл нейм")]
    public string BUNDLE_IDENTIFIER_APPLE = "BUNDLE_NAME";
    [FoldoutGroup("Общие данные")]
    [InfoBox("Бандл нейм для гугла")]
    public string BUNDLE_IDENTIFIER_GOOGLE = "BUNDLE_NAME";

    /// <summary>
    /// The two other-app arrays have no initializer, and nothing here ties the ID array to the URL
    /// array by index or length.
    /// </summary>
    [FoldoutGroup("Данные для аппстора")]
    [InfoBox("ИД приложений в аппсторе")]
    public string[] OTHER_APP_APPLE_ID;
    [FoldoutGroup("Данные для аппстора")]
    [InfoBox("ИД приложения в аппсторе")]
    public string APPLE_ID = "EMPTY";
    [FoldoutGroup("Данные для аппстора")]
    [InfoBox("ИД инапа в аппсторе")]
    public string IAP_NO_ADS_PRODUCT_ID_APPLE = "EMPTY";
    [FoldoutGroup("Данные для аппстора")]
    [InfoBox("Ссылки на приложения в аппсторе")]
    public string[] OTHER_APP_APPLE_URL;
    [FoldoutGroup("Данные для аппстора")]
    [InfoBox("Ссылка в аппсторе")]
    public string APPLE_STORE = "EMPTY_URL";
    [FoldoutGroup("Данные для аппстора")]
    [InfoBox("лидерборд в аппсторе")]
    public string APPSTORE_LEADERBOARD = "EMPTY";

    /// <summary>
    /// The Google Play panel has a matching field for each App Store field, with its own two
    /// arrays.
    /// </summary>
    [FoldoutGroup("Данные для Гуглстора")]
    [InfoBox("ИД приложений в гуглплее")]
    public string[] OTHER_APP_GOOGLE_ID;
    [FoldoutGroup("Данные для Гуглстора")]
    [InfoBox("ИД приложения в гуглплее")]
    public string GOOGLEPLAY_ID = "EMPTY";
    [FoldoutGroup("Данные для Гуглстора")]
    [InfoBox("ИД инапа в гуглплее")]
    public string IAP_NO_ADS_PRODUCT_ID_GOOGLE = "EMPTY";
    [FoldoutGroup("Данные для Гуглстора")]
    [InfoBox("Ссылки на приложения в гуглплее")]
    public string[] OTHER_APP_GOOGLE_URL;
    [FoldoutGroup("Данные для Гуглстора")]
    [InfoBox("Ссылка в гуглплее")]
    public string GOOGLE_PLAY = "EMPTY_URL";
    [FoldoutGroup("Данные для Гуглстора")]
    [InfoBox("Лидерборд в гуглплее")]
    public string GOOPLEPLAY_LEADERBOARD = "EMPRY";

    [FoldoutGroup("Данные для социальных сетей")]
    [InfoBox("Издатель в фейсбуке")]
    public string PUBLISHER_FB = "EMPTY_URL";
    /// <summary>
    /// PUBLISHER_FB_ID and DEVELOPER_FB_ID show the same InfoBox text as PUBLISHER_FB and
    /// DEVELOPER_FB, so only the field name tells each pair apart.
    /// </summary>
    [FoldoutGroup("Данные для социальных сетей")]
    [InfoBox("Издатель в фейсбуке")]
    public string PUBLISHER_FB_ID = "EMPTY_URL";
    [FoldoutGroup("Данные для социальных сетей")]
    [InfoBox("Издатель в твиттере")]
    public string PUBLISHER_TW = "EMPTY_URL";
    [FoldoutGroup("Данные для социальных сетей")]
    [InfoBox("Разработчик в фейсбуке")]
    public string DEVELOPER_FB = "EMPTY_URL";
    [FoldoutGroup("Данные для социальных сетей")]
    [InfoBox("Разработчик в фейсбуке")]
    public string DEVELOPER_FB_ID = "EMPTY_URL";
    [FoldoutGroup("Данные для социальных сетей")]
    [InfoBox("Разработчик в твиттере")]
    public string DEVELOPER_TW = "EMPTY_URL";
    [FoldoutGroup("Данные для социальных сетей")]
    [InfoBox("Издатель в инстаграме")]
    public string PUBLISHER_INST = "EMPTY_URL";

    /// <summary>
    /// The test-build fields stand apart from the release fields, and nothing copies values between
    /// the two sets.
    /// </summary>
    [FoldoutGroup("данные для сборки тестового билда в аппстор")]
    [InfoBox("Бандл нейм")]
    public string BUNDLE_IDENTIFIER_TEST = "BUNDLE_NAME";
    [FoldoutGroup("данные для сборки тестового билда в аппстор")]
    [InfoBox("ИД инапа в аппсторе")]
    public string IAP_NO_ADS_PRODUCT_ID_TEST = "EMPTY";
    [FoldoutGroup("данные для сборки тестового билда в аппстор")]
    [InfoBox("ИД приложения в аппсторе")]
    public string APPLE_ID_TEST = "EMPTY";
    [FoldoutGroup("данные для сборки тестового билда в аппстор")]
    [InfoBox("лидерборд в аппсторе")]
    public string APPSTORE_LEADERBOARD_TEST = "EMPTY";

    /// <summary>
    /// The Google Play test set has the same four fields as the App Store test set.
    /// </summary>
    [FoldoutGroup("данные для сборки тестового билда в гуглплей")]
    [InfoBox("Бандл нейм")]
    public string BUNDLE_IDENTIFIER_GOOGLE_TEST = "BUNDLE_NAME";
    [FoldoutGroup("данные для сборки тестового билда в гуглплей")]
    [InfoBox("ИД инапа в гуглплее")]
    public string IAP_NO_ADS_PRODUCT_ID_GOOGLE_TEST = "EMPTY";
    [FoldoutGroup("данные для сборки тестового билда в гуглплей")]
    [InfoBox("ИД приложения в гуглплее")]
    public string GOOGLEPLAY_ID_TEST = "EMPTY";
    [FoldoutGroup("данные для сборки тестового билда в гуглплей")]
    [InfoBox("Лидерборд в гуглплее")]
    public string GOOPLEPLAY_LEADERBOARD_TEST = "EMPRY";
}
