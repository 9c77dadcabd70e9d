using UnityEngine;
using Xunit;

// The engine's state is static: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class MenuTests
{
    public MenuTests() => PlayerPrefs.DeleteAll();

    [Fact]
    public void MenuShowsBestScore()
    {
        PlayerPrefs.SetInt("BestScore", 12);
        Scenes.Start(Scenes.Menu);
        Engine.Frame();
        Assert.Equal("12", Scenes.Find<MainMenuManager>().txtScore.text);
    }
}
