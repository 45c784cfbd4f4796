namespace QuadaNex
{
	/// <summary>
	/// Where the game is; Menu is the state at launch.
	/// </summary>
	public enum EGameState
	{
		Menu,
		GameWait,
		GameOver,
		Ads,
		Help
	}
}
