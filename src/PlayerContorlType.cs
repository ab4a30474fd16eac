/*
 * Which controller drives a player. P1 is local ID 0, the bare session ID (see UserInfo and
 * Utility); P2 to P4 are the other local slots, POther a remote player. Robots use 11 and up.
 */
public enum PlayerContorlType
{
	P1,
	P2,
	P3,
	P4,
	POther,
	None,
}
