/*
 * Checks that Zip shrinks 5,000 bytes, 2,000 of them random and the rest zero, and restores them
 * exactly.
 */
using Xunit;

public class ZipTests
{
	[Fact]
	public void ZipDateRoundTrips()
	{
		byte[] data = new byte[5000];
		new Random(1).NextBytes(data.AsSpan(0, 2000));
		byte[] packed = Zip.ZipDate(data);
		Assert.True(packed.Length < data.Length);
		Assert.Equal(data, Zip.UnZipDate(packed));
	}
}
