/// <summary>
/// An enum with a single named member, Shenxian, whose value is 3.
/// </summary>
public enum OperationType { Shenxian = 3 }
