/// <summary>
/// Movement patterns for WallBlockMove: Down/Up and Left/Right bounce between limits, the Elevator
/// modes scroll child blocks, and None does not move.
/// </summary>
public enum ModeMove
{
	None,
	Down,
	Up,
	Left,
	Right,
	ElevatorDown,
	ElevatorUp,
}
