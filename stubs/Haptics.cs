// Stand-in for iOSHapticFeedback, device haptics: records and logs each feedback it is asked for.
using System.Collections.Generic;
using UnityEngine;

public class iOSHapticFeedback
{
	public enum iOSFeedbackType { SelectionChange, ImpactLight, ImpactMedium, ImpactHeavy, Success, Warning, Failure, None }

	private static iOSHapticFeedback _instance;
	public static iOSHapticFeedback Instance { get { return _instance ?? (_instance = new iOSHapticFeedback()); } }
	public readonly List<iOSFeedbackType> Triggered = new List<iOSFeedbackType>();

	public void Trigger(iOSFeedbackType feedbackType)
	{
		Triggered.Add(feedbackType);
		Debug.Log("[Haptics] " + feedbackType);
	}
}
