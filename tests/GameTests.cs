/*
 * Drives the game scene frame by frame and checks scoring, keeper dives, the end of a game, pause,
 * scene reloads and keeper movement through the managers' public fields. The constructor clears
 * saved prefs, starts the game scene and collects five managers. Aim sets the ball's position
 * table, and Shot waits through one whole shot, running an optional check while the ball is in
 * flight. Time only passes when a test runs frames, either directly or through Until.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using States = GameManager.GameStates;

public class GameTests
{
    readonly GameManager game;
    readonly ShootBallManager shoot;
    readonly BallManager ball;
    readonly PlayerManager keeper;
    readonly ButtonsGameManager buttons;

    public GameTests()
    {
        // Prefs are static and kept for the whole run, so clearing them stops a best score or
        // unlocked ball from an earlier test changing this one.
        PlayerPrefs.DeleteAll();
        Scenes.Start(Scenes.Game);
        Engine.Frame();
        game = Scenes.Find<GameManager>();
        shoot = Scenes.Find<ShootBallManager>();
        ball = Scenes.Find<BallManager>();
        keeper = Scenes.Find<PlayerManager>();
        buttons = Scenes.Find<ButtonsGameManager>();
    }

    static void Until(Func<bool> done)
    {
        // The 3000-frame cap ends the loop when the condition never comes true, so a broken game
        // fails on a later assert instead of hanging.
        for (int frames = 0; frames < 3000 && !done(); frames++) Engine.Frame();
    }

    /// <summary>
    /// All five entries get the same x, so whichever entry is read the value is x.
    /// </summary>
    void Aim(float x) => ball.posXBall = new[] { x, x, x, x, x };

    // One shot, from the whistle until the ball is back on the spot.
    void Shot(Action whenShot = null)
    {
        // shootBall turning true marks the whistle; whenShot runs at that moment, and the second
        // wait ends when shootBall drops back to false.
        Until(() => shoot.shootBall);
        whenShot?.Invoke();
        Until(() => !shoot.shootBall);
    }

    [Fact]
    public void MiddleShotIsSavedStandingStillAndTwoSavesRaiseAGreenPoint()
    {
        Aim(0f);
        Shot(() =>
        {
            // One frame into the shot both dive buttons are expected to be usable.
            Engine.Frame();
            Assert.True(game.btnTL.interactable && game.btnTR.interactable);
        });
        Assert.Equal("ACIERTOS: 1", game.txtSuccess.text);
        Assert.Equal("ACIERTOS SEGUIDOS: 1", game.txtSuccessFollow.text);
        // A frame after the shot the buttons are off again and the shot timer reads 2.
        Engine.Frame();
        Assert.False(game.btnTL.interactable);
        Assert.Equal(2f, shoot.initialTimeToSB);
        // One save leaves 3 green points; the second save lifts it to 4 and colors imgsPoints[3]
        // green, so index 3 is the fourth point.
        Assert.Equal(3, game.cantPointsGreen);
        Shot();
        Assert.Equal("2", game.txtScoreGame.text);
        Assert.Equal(4, game.cantPointsGreen);
        Assert.Equal(Color.green, game.imgsPoints[3].color);
    }

    [Fact]
    public void SideShotIsAGoalStandingStill()
    {
        Aim(0f);
        Shot();
        // The first shot is saved, so this miss is checked after a running streak: the streak
        // resets to 0, green points drop from 3 to 2 and imgsPoints[2] turns red.
        Aim(3f);
        Shot();
        Assert.Equal("FALLOS: 1", game.txtFails.text);
        Assert.Equal("ACIERTOS SEGUIDOS: 0", game.txtSuccessFollow.text);
        Assert.Equal(Color.red, game.imgsPoints[2].color);
        Assert.Equal(2, game.cantPointsGreen);
        // The goal sound is a spawned clone; its volume is below 1, and two seconds later it is
        // gone from the scene.
        GameObject goalSound = Engine.objects.Single(o => o.name == "soundGolBall(Clone)");
        Assert.True(goalSound.GetComponent<AudioSource>().volume < 1f);
        Engine.Run(2f);
        Assert.DoesNotContain(goalSound, Engine.objects);
    }

    [Fact]
    public void DiveSavesTheSideShotButNotBeforeTheWhistle()
    {
        Aim(3f);
        // Diving a second before the whistle must leave the keeper at x 0.
        Until(() => shoot.timeToShootBall <= 1f);
        buttons.ThrowPlayer(1);
        Engine.Run(0.5f);
        Assert.Equal(0f, keeper.transform.position.x);
        Shot(() =>
        {
            // A dive during the shot sets the throw flag, turns on the first child and flips the
            // sprite; the child is still on at 0.9 s and off by 1.1 s.
            buttons.ThrowPlayer(1);
            Engine.Frame();
            Assert.True(keeper.GetComponent<Animator>().GetBool("throw"));
            Assert.True(keeper.transform.GetChild(0).gameObject.activeSelf);
            Assert.True(keeper.GetComponent<SpriteRenderer>().flipX);
            Engine.Run(0.9f);
            Assert.True(keeper.transform.GetChild(0).gameObject.activeSelf);
            Engine.Run(0.2f);
            Assert.False(keeper.transform.GetChild(0).gameObject.activeSelf);
        });
        Assert.Equal(1, game.success);
        Assert.Equal(0, game.failures);
        // One frame after the shot the keeper is back at x 0.
        Engine.Frame();
        Assert.Equal(0f, keeper.transform.position.x);
    }

    [Fact]
    public void BallInTheDetectorIsAPerfect()
    {
        Aim(3f);
        Shot(() =>
        {
            // A dive 0.12 s into the shot gives the perfect text and a score of 2 after a single
            // shot, with green points at 4; the text hides within 1.5 s.
            Engine.Run(0.12f);
            buttons.ThrowPlayer(1);
        });
        Assert.Equal("¡PERFECTO! X2", game.txtPerfect.text);
        Assert.Equal(2, game.score);
        Assert.Equal(4, game.cantPointsGreen);
        Engine.Run(1.5f);
        Assert.False(game.txtPerfect.gameObject.activeSelf);
    }

    [Fact]
    public void GameEndsWithNoGreenPointAndShowsResultsAndUnlockedBalls()
    {
        // A best score of 4 is below the 5 saves to come, so the results must show a new best of
        // 5.
        PlayerPrefs.SetInt("BestScore", 4);
        Aim(0f);
        // Five middle saves give a score of 5; the side shots after them are goals until the state
        // turns lose, ten shots in all.
        for (int i = 0; i < 5; i++) Shot();
        Aim(3f);
        Until(() => game.gameStates == States.lose);
        Assert.Equal(10, game.success + game.failures);
        Engine.Frame();
        // The unlocked-ball image shows Juguete right after the loss and Basketball once the
        // results panel is up.
        Assert.Equal("Juguete", game.imgBallsUnloked.sprite.name);
        Engine.Run(2.5f);
        Assert.True(game.panelResults.activeSelf);
        Assert.False(game.panelTransitions.activeSelf);
        Assert.Equal(new[] { "5", "4", "5" }, new[] { game.txtGotScore.text, game.txtCurrentBestScore.text, game.txtNewBestScore.text });
        Assert.Equal(5, PlayerPrefs.GetInt("BestScore"));
        // Four ball keys are set to 1 while "uel" stays 0.
        Assert.All(new[] { "juguete", "basket", "playa", "beis" }, key => Assert.Equal(1, PlayerPrefs.GetInt(key)));
        Assert.Equal(0, PlayerPrefs.GetInt("uel"));
        Assert.Equal("Basketball", game.imgBallsUnloked.sprite.name);
        Assert.True(game.soundFondo.volume <= game.limitVolSF);
    }

    [Fact]
    public void PauseStopsPlayAndResumes()
    {
        Until(() => game.gameStates == States.playing);
        float timeToShoot = shoot.timeToShootBall;
        // While paused for 1.5 s the shot countdown must not move and the music must be silent.
        buttons.BtnPause();
        Engine.Run(1.5f);
        Assert.True(game.panelTransPause.activeSelf);
        Assert.True(game.soundFondo.volume <= 0f);
        Assert.Equal(timeToShoot, shoot.timeToShootBall);
        buttons.BtnPause();
        Engine.Run(1.1f);
        Assert.Equal(States.playing, game.gameStates);
        Assert.False(game.panelTransPause.activeSelf);
        Assert.Equal(1f, game.soundFondo.volume);
    }

    [Fact]
    public void RestartReloadsTheGameAndMenuReturnsAfterItsPanel()
    {
        Engine.Run(1.5f);
        // LoadScene only records the index and the load happens at the end of the frame, so one
        // frame later a new GameManager exists.
        game.RestartGameOrMenu(2);
        Engine.Frame();
        GameManager restarted = Scenes.Find<GameManager>();
        Assert.NotSame(game, restarted);
        // Index 0 shows the return panel first; the menu loads between 0.9 s and 1.1 s, and its
        // panel from the game hides a second later.
        restarted.RestartGameOrMenu(0);
        Assert.True(restarted.panelTransReturn.activeSelf);
        Engine.Run(0.9f);
        Assert.Equal(Scenes.Game, Engine.sceneIndex);
        Engine.Run(0.2f);
        Assert.Equal(Scenes.Menu, Engine.sceneIndex);
        GameObject fromGame = Scenes.Find<MainMenuManager>().panelTransitionsFromGame;
        Assert.True(fromGame.activeSelf);
        Engine.Run(1f);
        Assert.False(fromGame.activeSelf);
    }

    [Fact]
    public void KeeperMovesUntilTheWall()
    {
        Until(() => game.gameStates == States.playing);
        // 0.5 s of moving left puts the keeper at -1.5, a speed of 3 units per second; another
        // second reaches the left limit and stops him.
        buttons.MoveLeft();
        Engine.Run(0.5f);
        Assert.Equal(-1.5f, keeper.transform.position.x, 2);
        Engine.Run(1f);
        Assert.True(keeper.limitIzq);
        Assert.Equal(0f, keeper.horizontal);
        // A right-arrow press lasts one frame only, yet it clears the limit flag; the release is
        // read in one frame and zeroes horizontal.
        Input.Press(KeyCode.RightArrow);
        Engine.Run(0.5f);
        Assert.False(keeper.limitIzq);
        Input.Release(KeyCode.RightArrow);
        Engine.Frame();
        Assert.Equal(0f, keeper.horizontal);
    }
}
