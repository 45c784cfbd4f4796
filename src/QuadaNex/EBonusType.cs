namespace QuadaNex
{
	/// <summary>
	/// Bonus carried by a ball; the value indexes BezierPathController.BonusOnField.
	/// </summary>
	public enum EBonusType
	{
		None = 0,
		Bomb = 1,
		Color = 2
	}
}
