/*
 * Enums for background type, game status and flick direction; FlickStatus reuses the GestureStatus
 * values, so a cast between the two keeps the direction.
 */
namespace oblera
{
public enum BGType
{
	WAVE,
	NOISELINE,
}

public enum FlickStatus{
	up = GestureStatus.up,
	left = GestureStatus.left,
	down = GestureStatus.down,
	right = GestureStatus.right,
	none= GestureStatus.none,
};
public enum GAME_STATUS{
	Title,
	InGame,
};
}
