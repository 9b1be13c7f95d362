/// <summary>
/// Names desk seats; Myself, value 0, indexes the local player's seat.
/// </summary>
public enum DeskPlayers { Myself = 0 }
