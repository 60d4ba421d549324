/// <summary>
/// What the hero is doing: idle before the first input, rising, falling, or out of control.
/// </summary>
public enum PlayerStatus {
	Idle,
	MovinUp,
	MovingDown,
	Sinking,
	Crashed
}
