namespace WellaVio
{
	/// <summary>
	/// The steps of a campaign, from its arrival in the config to its play.
	/// </summary>
	public enum StageType
	{
		EMPTY,
		INITIALIZED,
		DOWNLOAD_IN_PROGRESS,
		DOWNLOAD_FAILED,
		QUEUED_FOR_PLAY,
		PLAYING,
		PLAYED
	}
}
