using Steamworks;
using UnityEngine;

/// <summary>
/// Starts the Steam API for the game and keeps it running. It is made on first use and kept
/// across scenes; WasInitialized tells whether Steam could be started, and while it runs,
/// Steam's callbacks are run every frame. The API is shut down with the object.
/// </summary>
public class ShaqSteamManager : MonoBehaviour
{
	static ShaqSteamManager _instance;

	public static ShaqSteamManager Instance
	{
		get
		{
			if (_instance == null)
			{
				var go = new GameObject("ShaqSteamManager");
				DontDestroyOnLoad(go);
				_instance = go.AddComponent<ShaqSteamManager>();
			}
			return _instance;
		}
	}

	public bool WasInitialized { get; private set; }

	public ShaqSteamUser SteamUserWrapper { get; private set; }

	void Awake()
	{
		_instance = this;
		WasInitialized = SteamAPI.Init();
		if (!WasInitialized)
		{
			Debug.LogWarning("SteamAPI.Init() failed: Steam is not running.");
			return;
		}
		SteamUserWrapper = new ShaqSteamUser();
	}

	void Update()
	{
		if (WasInitialized)
		{
			SteamAPI.RunCallbacks();
		}
	}

	void OnDestroy()
	{
		if (_instance == this)
		{
			_instance = null;
		}
		if (WasInitialized)
		{
			SteamAPI.Shutdown();
			WasInitialized = false;
		}
	}
}
