/*
 * Plays a light iOS haptic impact when this object receives an OnClick message, as long as the
 * component is enabled and any UIButton on the object is enabled.
 */
using UnityEngine;

public class ButtonHaptic : MonoBehaviour
{
    #region Properties

    private bool canPlay
    {
        get
        {
            if (!enabled)
            {
                return false;
            }

            UIButton button = GetComponent<UIButton>();

            // An object with no UIButton still plays; with one, its isEnabled state decides.
            return button == null || button.isEnabled;
        }
    }

    #endregion

    #region Functions

    void OnClick()
    {
        if (canPlay)
        {
            iOSHapticFeedback.Instance.Trigger(iOSHapticFeedback.iOSFeedbackType.ImpactLight);
        }
    }

    #endregion
}
