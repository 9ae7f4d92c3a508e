using System;

/// <summary>
/// The console's remote play: whether a PS Vita plays the game remotely, and an event when that
/// changes. Made on first use on every platform; off the console no remote play connects, so it
/// stays off.
/// </summary>
public class PS4RemotePlay
{
	static PS4RemotePlay _instance;

	public static PS4RemotePlay Instance
	{
		get { return _instance ?? (_instance = new PS4RemotePlay()); }
	}

	public event Action<bool> OnVitaConnected;

	public bool IsRemotePlayActivated { get; private set; }
}
