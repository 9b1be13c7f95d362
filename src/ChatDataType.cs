/// <summary>
/// Chat data kinds; only Voice is defined, with the value 2.
/// </summary>
public enum ChatDataType { Voice = 2 }
