using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void Launch()
    {
        Load("LaunchScene");
        Transform logo = Find("Canvas/logo").transform;
        Engine.Run(1);
        Assert.True(logo.localScale.x < 0.9f, "the logo pulses");
        Engine.Run(3.5f);
        Assert.Equal("LaunchScene", Scene);
        RunUntilScene("HomeScene", 2);
        Assert.NotNull(ResManager.Instance.GetAsset("home/bg.jpg", ResManager.AssetPath.StreamingAssets));
    }
}
