/*
 * Checks the menu, how-to-play and store scenes and the quit buttons, each test opening a scene
 * with Open and then running frames. Scene changes are found by reading Engine.sceneIndex before
 * and after the transition times, and TransitionShown looks for any active panel whose name marks
 * it as a transition. Prefs are cleared before each test and, being kept across scene loads, carry
 * a store choice into the game scene.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine's state is static: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class MenuTests
{
    public MenuTests() => PlayerPrefs.DeleteAll();

    static void Open(int scene)
    {
        Scenes.Start(scene);
        Engine.Frame();
    }

    // One of the loaded scene's transition panels is shown.
    static bool TransitionShown() => Engine.objects.Any(o => o.activeSelf && (o.name.StartsWith("panelTrans") || o.name == "panelHTP"));

    [Fact]
    public void MenuShowsBestScore()
    {
        PlayerPrefs.SetInt("BestScore", 12);
        Open(Scenes.Menu);
        Assert.Equal("12", Scenes.Find<MainMenuManager>().txtScore.text);
    }

    [Theory]
    [InlineData("BtnPlay", Scenes.Game)]
    [InlineData("BtnHowToPlay", Scenes.HowToPlay)]
    [InlineData("BallsStoreBtn", Scenes.Store)]
    public void MenuButtonsLoadTheirSceneAfterTheTransition(string button, int scene)
    {
        Open(Scenes.Menu);
        // The method is found by name with reflection, so each InlineData string must match a
        // public method of MainMenuManager exactly.
        typeof(MainMenuManager).GetMethod(button).Invoke(Scenes.Find<MainMenuManager>(), null);
        // At 0.9 s the transition is up and the menu is still loaded; by 1.1 s the target scene is
        // in and shows its own entry transition, which is gone a second later.
        Engine.Run(0.9f);
        Assert.True(TransitionShown());
        Assert.Equal(Scenes.Menu, Engine.sceneIndex);
        Engine.Run(0.2f);
        Assert.Equal(scene, Engine.sceneIndex);
        Assert.True(TransitionShown());
        Engine.Run(1f);
        Assert.False(TransitionShown());
    }

    [Theory]
    [InlineData(Scenes.Store)]
    [InlineData(Scenes.HowToPlay)]
    public void ReturnLoadsTheMenuAfterTheTransition(int scene)
    {
        Open(scene);
        // After a second the entry transition is over, so a panel seen after BtnReturn belongs to
        // the return.
        Engine.Run(1f);
        Assert.False(TransitionShown());
        Component manager = scene == Scenes.Store ? Scenes.Find<StoreManager>() : Scenes.Find<HowToPlayManager>();
        // Both managers have a BtnReturn method, so it is called through reflection on whichever
        // one the scene holds.
        manager.GetType().GetMethod("BtnReturn").Invoke(manager, null);
        Engine.Run(1.1f);
        Assert.Equal(Scenes.Menu, Engine.sceneIndex);
        Assert.True(TransitionShown());
        Engine.Run(1f);
        Assert.False(TransitionShown());
    }

    [Fact]
    public void TipIsShownAndClosed()
    {
        Open(Scenes.HowToPlay);
        HowToPlayManager htp = Scenes.Find<HowToPlayManager>();
        // Tip 7 opens the image with its text and disables every info button until it is closed.
        htp.BtnInfoShow(7);
        Assert.True(htp.imgInfoShow.activeSelf);
        Assert.StartsWith("La pelota sera lanzada", htp.txtInfoShow.text);
        Assert.All(htp.btnsInfos, button => Assert.False(button.interactable));
        htp.BtnCloseImgInfoShow();
        Assert.False(htp.imgInfoShow.activeSelf);
        Assert.All(htp.btnsInfos, button => Assert.True(button.interactable));
    }

    [Fact]
    public void LockedBallShowsItsChallengeAndIsNotChosen()
    {
        Open(Scenes.Store);
        StoreManager store = Scenes.Find<StoreManager>();
        // Ball 4 is locked while its "beis" key is 0, so its challenge is shown and it can't be
        // selected.
        store.BtnBall(4);
        Assert.Equal("PELOTA DE BEISBOL", store.txtNameBalls.text);
        Assert.Equal("CONSIGUE +5 DE MEJOR PUNTAJE PARA USARLA.", store.txtChallengeBall.text);
        Assert.False(store.btnSelectBall.interactable);
        // With 1 the info panel is still open after the animation time.
        store.AnimPanelInfoBallOut(1);
        Engine.Run(1.1f);
        Assert.True(store.panelInfoBall.activeSelf);
        // Closing with 0 hides the panel and the large ball image and brings the ball's button
        // back; the chosen ball stays 0, and a second later the store panel's ballsUp flag is set.
        store.AnimPanelInfoBallOut(0);
        Engine.Run(1.1f);
        Assert.False(store.panelInfoBall.activeSelf || store.imgsBalls[4].gameObject.activeSelf);
        Assert.True(store.btnsBallsObj[4].activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("spBallSelected"));
        Engine.Run(1f);
        Assert.True(store.panelStore.GetComponent<Animator>().GetBool("ballsUp"));
    }

    [Fact]
    public void UnlockedBallChosenInTheStoreIsTheBallInPlay()
    {
        PlayerPrefs.SetInt("beis", 1);
        Open(Scenes.Store);
        StoreManager store = Scenes.Find<StoreManager>();
        store.BtnBall(4);
        Assert.Equal("PELOTA DESBLOQUEADA.", store.txtChallengeBall.text);
        store.AnimPanelInfoBallOut(1);
        Assert.Equal("Beisbol", store.imgBallInUse.sprite.name);
        // The game scene reads the choice from prefs, which outlive the scene load.
        Open(Scenes.Game);
        Assert.Equal("Beisbol", Scenes.Find<BallManager>().GetComponent<SpriteRenderer>().sprite.name);
    }

    [Fact]
    public void QuitButtonsEndTheRun()
    {
        int quits = 0;
        Action count = () => quits++;
        // Quit only raises Application.quitting, so the count shows that both buttons called it.
        Application.quitting += count;
        Open(Scenes.Menu);
        Scenes.Find<MainMenuManager>().BtnQuitGame();
        Open(Scenes.Game);
        Scenes.Find<ButtonsGameManager>().QuitGame();
        // The handler is removed because the static event would otherwise keep it for later tests.
        Application.quitting -= count;
        Assert.Equal(2, quits);
    }
}
