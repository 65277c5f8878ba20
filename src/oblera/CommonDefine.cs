/*
 * Shared enums for swipe direction, input phase and new-record bit flags.
 */
namespace oblera
{
public enum GestureStatus{
	up,
	left,
	down,
	right,
	none
};
public enum InputStatus{
	down,
	stay,
	up,
	disable
};


public enum eNewRecordMask{
	Score = 1 << 0,
	Node = 1 <<1,
	All = 0xff
};
}
