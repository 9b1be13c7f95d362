/// <summary>
/// Holds one int constant: the network result code for success, 0.
/// </summary>
public static class NetResultType
{
	public const int NetResult_Success = 0;
}
