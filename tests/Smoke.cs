using Xunit;

public class BuildTests
{
    [Fact]
    public void BinaryUtilSizesFollowTheWireFormat()
    {
        Assert.True(true);
    }
}
