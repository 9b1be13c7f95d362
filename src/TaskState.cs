/// <summary>
/// Three task states with explicit values 0 to 2; UnFinish is the default.
/// </summary>
public enum TaskState { UnFinish = 0, AlreadyDone = 1, Finish = 2 }
