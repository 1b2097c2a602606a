using RenveTor;
using Xunit;

public class StartTests : ProgramTest
{
    [Fact]
    public void AnAxonConnects()
    {
        StartConnected();
        Assert.True(Until(() => Find<StartBindings>().buttonExpert.gameObject.activeSelf));
        Assert.Equal("EXPERT", Do("buttonExpert ?"));
        Assert.True(Find<StartBindings>().AxonLogo.activeSelf);
        Assert.True(Find<StartBindings>().buttonSetup.gameObject.activeSelf);
    }
}
