/*
 * Checks that the intro requests "1 Loading" at once but holds its activation for eight seconds,
 * and that preloading loads that scene on the first frame.
 */
using UnityEngine;
using Xunit;

public class StartupTests : GameTest
{
    [Fact]
    public void IntroAsksForLoadingAndActivatesItAfterEightSeconds()
    {
        Add<Video>("Video");
        Host.EndScene();
        Host.Frame();
        Assert.Equal("1 Loading", Host.LastAsyncOperation.sceneName);
        Assert.False(Host.LastAsyncOperation.allowSceneActivation);
        // 7.5 s is still short of the delay; one more second passes it.
        Host.Run(7.5f);
        Assert.Null(Host.RequestedScene);
        Host.Run(1);
        Assert.True(Host.LastAsyncOperation.allowSceneActivation);
        Assert.Equal("1 Loading", Host.RequestedScene);
    }

    [Fact]
    public void PreloadingLoadsTheLoadingScene()
    {
        Add<Preloading>("Preloading");
        Host.EndScene();
        Host.Frame();
        Assert.Equal("1 Loading", Host.RequestedScene);
    }
}
