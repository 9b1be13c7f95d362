/// <summary>
/// Result codes; callbacks compare their int ret against Success, which is 0.
/// </summary>
public enum GameResult { Success = 0 }
