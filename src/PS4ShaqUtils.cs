using com.lordazo.DRAROLOR.Core;

/// <summary>
/// Pause and resume for the console popups: Pause remembers the play state it replaces, and
/// Resume gives that state back.
/// </summary>
public static class PS4ShaqUtils
{
	static PlayStateTypes _wasPlayState = PlayStateTypes.PLAY;

	public static void Pause()
	{
		_wasPlayState = Game.Instance.CurrentGameState.CurrentPlayState;
		Game.Instance.CurrentGameState.SetPlayState(PlayStateTypes.PAUSE);
	}

	public static void Resume()
	{
		Game.Instance.CurrentGameState.SetPlayState(_wasPlayState);
	}
}
