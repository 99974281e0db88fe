/// <summary>
/// Seven named game states; defaultStatus comes first, so a field never assigned holds it.
/// </summary>
public enum GameStatus {
	defaultStatus,
	Playing,
	Pause,
	Resume,
	Restart,
	Clear,
	Failed
}
