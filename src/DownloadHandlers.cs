namespace WellaVio
{
	/// <summary>
	/// Both delegates take only the campaign, so a handler must read any outcome detail from it.
	/// </summary>
	public delegate void DownloadCompleteHandler(Campaign c);

	public delegate void DownloadFailedHandler(Campaign c);
}
