using PlatformIntegration;

/// <summary>
/// The console sign-in. The game settings are applied on PlayStation only once it reports
/// ReadyToStart, which it does when its creation has finished.
/// </summary>
public class PS4Login : PlatformBaseManager
{
	public static PS4Login Instance { get; private set; }

	public bool ReadyToStart
	{
		get { return State == ManagerState.Ready; }
	}

	void Awake()
	{
		Instance = this;
	}

	public override PlatformBaseManager Create()
	{
		FinishInitialization();
		return this;
	}
}
