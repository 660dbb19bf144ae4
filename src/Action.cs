/// <summary>
/// Holder of the action a mover is in; IMover.SetAction switches between them.
/// </summary>
public class Action
{
	public enum ActionType
	{
		ACTION_MOVE_STOP = 0,
		ACTION_MOVE_LEFT,
		ACTION_MOVE_RIGHT,
		ACTION_ATTACK,
		ACTION_DIE,
	}
}
