// The host's part that the scene files play in Unity: the four scenes' objects with their inspector values.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Objects are built again on every load, since Engine.LoadScene clears the list and then calls
/// Build. Only the ball sprites outlive a load.
/// </summary>
public static class Scenes
{
    public const int Menu = 0, Store = 1, HowToPlay = 2, Game = 3;

    // Blank placeholder sprites, named after the balls.
    public static readonly Sprite[] balls = new[] { "Clasica", "UEL", "UCL", "Mundialista", "Beisbol", "Basketball", "Playa", "Boliche", "Voleibol", "Juguete" }
        .Select(name => new Sprite(name)).ToArray();

    /// <summary>
    /// Build is set as the scene builder before the first load, so later loads through
    /// SceneManager.LoadScene use it too.
    /// </summary>
    public static void Start(int index)
    {
        Engine.buildScene = Build;
        Engine.LoadScene(index);
    }

    /// <summary>
    /// Searches every listed object, hidden ones included, in creation order. First throws
    /// InvalidOperationException when no object has a T.
    /// </summary>
    public static T Find<T>() where T : Component => Engine.objects.Select(o => o.GetComponent<T>()).First(c => c != null);

    /// <summary>
    /// Scripts are added and then given their inspector values. This works because Start only runs
    /// at the next Engine.Frame. An index outside 0 to 3 leaves the scene empty.
    /// </summary>
    private static void Build(int index)
    {
        switch (index)
        {
            case Menu:
                MainMenuManager menu = Make("MainMenu").AddComponent<MainMenuManager>();
                menu.panelTransitionsToGame = Panel("panelTransitionsToGame");
                menu.panelTransitionsFromGame = Panel("panelTransitionsFromGame");
                menu.panelTransToStore = Panel("panelTransToStore");
                menu.panelHTP = Panel("panelHTP");
                menu.txtScore = Label("txtScore");
                menu.timeAnimTransitionToGame = menu.timeAnimTransFromGame = menu.timeToLoadSceneStore = menu.timeToDesactivePanelTS = 1f;
                menu.timeToPanelHTP = menu.timeToDesactivePanelHTP = 1f;
                menu.sceneGame = Game;
                break;

            case Store:
                StoreManager store = Make("Store").AddComponent<StoreManager>();
                store.valUnlkBalls = ValuesUnlockBalls();
                // Unlike the panels from Panel, panelStore starts active and is given its Animator
                // here.
                store.panelStore = Make("panelStore");
                store.panelStore.AddComponent<Animator>();
                // Makes one button per ball under panelStore, in the order of balls. Button i,
                // imgsBalls[i] and spBalls[i] in Game therefore show the same ball; index 0, for
                // example, gives btnClasica and imgClasica.
                store.btnsBallsObj = balls.Select(ball => Picture("btn" + ball.name, ball, store.panelStore).gameObject).ToArray();
                foreach (GameObject button in store.btnsBallsObj) button.AddComponent<Button>();
                store.imgBallInUse = Picture("imgBallInUse", null, store.panelStore);
                store.panelInfoBall = Panel("panelInfoBall");
                // Each ball image starts hidden inside the hidden panelInfoBall. It shows only
                // when both it and the panel are activated, and btnSelectBall below is likewise
                // inactive in the hierarchy while the panel is hidden.
                store.imgsBalls = balls.Select(ball => Picture("img" + ball.name, ball, store.panelInfoBall, false)).ToArray();
                foreach (Image image in store.imgsBalls) image.gameObject.AddComponent<Animator>();
                store.txtNameBalls = Label("txtNameBalls", store.panelInfoBall);
                store.txtChallengeBall = Label("txtChallengeBall", store.panelInfoBall);
                store.btnSelectBall = Make("btnSelectBall", store.panelInfoBall).AddComponent<Button>();
                store.panelTransToMenu = Panel("panelTransToMenu");
                store.timeDesactivePIB = store.timeToLoadSceneMenu = store.timeToDesactivePTTM = 1f;
                store.timeToAnimsBalls = store.timeDesactiveAnimsBalls = 3f;
                break;

            case HowToPlay:
                HowToPlayManager htp = Make("HowToPlay").AddComponent<HowToPlayManager>();
                htp.btnsInfos = Enumerable.Range(0, 10).Select(i => Make("btnInfo" + i).AddComponent<Button>()).ToArray();
                htp.imgInfoShow = Picture("imgInfoShow", null, null, false).gameObject;
                // The label is a child of the hidden imgInfoShow, so it shows only together with
                // it.
                htp.txtInfoShow = Label("txtInfoShow", htp.imgInfoShow);
                htp.panelHTP = Panel("panelHTP");
                htp.timeToPanelHTP = htp.timeToDesactivePanelHTP = 1f;
                break;

            case Game:
                GameObject manager = Make("GameManager");
                // The tag lets FindGameObjectWithTag return this object while it is active.
                manager.tag = "GameManager";
                GameManager game = manager.AddComponent<GameManager>();
                // The three scripts share one object and are called in the order they are added,
                // since Frame walks each object's component list.
                ShootBallManager shoot = manager.AddComponent<ShootBallManager>();
                manager.AddComponent<ButtonsGameManager>();
                shoot.soundPito = Sound("soundPito");
                shoot.timeToShootBall = 4f;

                // The ball has a collider but no Rigidbody2D, so Physics2D.Step never moves or
                // stops it. Only its scripts move it.
                GameObject ball = Make("Ball", null, true, 0f, -4f);
                ball.tag = "Ball";
                ball.AddComponent<SpriteRenderer>();
                ball.AddComponent<CircleCollider2D>().radius = 0.3f;
                BallManager ballM = ball.AddComponent<BallManager>();
                ballM.soundBall = Sound("soundBall");
                ballM.soundInPlayerBall = Sound("soundInPlayerBall");
                ballM.soundGolBall = Sound("soundGolBall");
                // Set on the prefab, so each clone of the goal sound carries its own copy of these
                // values.
                VolumeDownManager fade = ballM.soundGolBall.AddComponent<VolumeDownManager>();
                fade.cantDown = 0.1f;
                fade.timeToDown = 0.2f;
                ballM.speed = 7f;
                ballM.speedReturn = 10f;
                ballM.speedRotation = 720f;
                ballM.posXBall = new[] { -3f, -1.5f, 0f, 1.5f, 3f };
                ballM.posY = 2.5f;

                // Only the Player gets a Rigidbody2D, so it alone moves by velocity. It loses that
                // velocity when it moves into a wall or the ball, which have no body.
                GameObject player = Make("Player", null, true, 0f, 2f);
                player.tag = "Player";
                player.AddComponent<Animator>();
                player.AddComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeRotation;
                player.AddComponent<SpriteRenderer>().sprite = new Sprite("Portero");
                // With radius 0.6 against the walls' 0.6, the Player touches a wall when the
                // centres are closer than 1.2. At the walls' height that means beyond x 3.0 on the
                // right or x -3.0 on the left.
                player.AddComponent<CircleCollider2D>().radius = 0.6f;
                PlayerManager keeper = player.AddComponent<PlayerManager>();
                keeper.speed = 3f;
                keeper.forceThrow = 3f;
                keeper.timeToFinThrowAnim = 1f;
                // A hidden child at local (0.6, 0), so it follows the Player. While hidden,
                // Physics2D.Step skips it; once shown, its trigger sends OnTriggerEnter2D instead
                // of stopping anything.
                GameObject detector = Make("DetectorPerfect", player, false, 0.6f, 0f);
                detector.AddComponent<DetectorPerfectManager>();
                CircleCollider2D detectorCollider = detector.AddComponent<CircleCollider2D>();
                detectorCollider.isTrigger = true;
                detectorCollider.radius = 0.4f;
                foreach (string wall in new[] { "limitIzq", "limitDer" })
                {
                    GameObject limit = Make(wall, null, true, wall == "limitIzq" ? -4.2f : 4.2f, 2f);
                    limit.tag = wall;
                    limit.AddComponent<CircleCollider2D>().radius = 0.6f;
                }

                game.btnTL = Make("btnTL").AddComponent<Button>();
                game.btnTR = Make("btnTR").AddComponent<Button>();
                game.txtScoreGame = Label("txtScoreGame");
                game.txtSuccess = Label("txtSuccess");
                game.txtFails = Label("txtFails");
                game.txtSuccessFollow = Label("txtSuccessFollow");
                game.txtPerfect = Label("txtPerfect");
                game.txtPerfect.gameObject.SetActive(false);
                game.timeDesactiveTxtPerfect = 1.5f;
                game.imgsPoints = Enumerable.Range(0, 5).Select(i => Picture("imgPoint" + i, null)).ToArray();
                // The first three point images (indices 0 to 2) start green, and the other two
                // keep Image's default white. The next two fields are given 3 and 2 to go with
                // that start.
                for (int i = 0; i < 3; i++) game.imgsPoints[i].color = Color.green;
                game.cantPointsGreen = 3;
                game.posCurrentPoint = 2;
                game.cantSuccessToUpPointGreen = 1;
                game.sceneGame = Game;
                game.panelTransitions = Panel("panelTransitions");
                game.timeAnimPT = game.timeDesactivePT = 1f;
                game.panelTransPause = Panel("panelTransPause");
                game.timeDesactivePTP = 1f;
                // A live scene object, unlike the prefabs from Sound, so it plays only when a
                // script calls Play.
                game.soundFondo = Make("soundFondo").AddComponent<AudioSource>();
                game.cantDownVolSF = 0.1f;
                game.timeDecreaseVolSF = 0.1f;
                game.limitVolSF = 0.3f;
                game.panelTransReturn = Panel("panelTransReturn");
                game.timeToLoadSceneMenu = 1f;
                game.valUnlkBalls = ValuesUnlockBalls();
                // The same array the Store's buttons and images were built from, so an index means
                // the same ball in both scenes.
                game.spBalls = balls;
                // Hidden, and without an Animator, unlike the panels from Panel. Its children show
                // through it, except the two that are hidden here as well.
                game.panelResults = Make("panelResults", null, false);
                game.imgBallsUnloked = Picture("imgBallsUnloked", null, game.panelResults, false);
                game.txtInfoBallsUnloked = Label("txtInfoBallsUnloked", game.panelResults, "¡PELOTAS DESBLOQUEADAS!");
                game.txtInfoBallsUnloked.gameObject.SetActive(false);
                game.txtGotScore = Label("txtGotScore", game.panelResults);
                game.txtCurrentBestScore = Label("txtCurrentBestScore", game.panelResults);
                game.txtNewBestScore = Label("txtNewBestScore", game.panelResults);
                game.timeChangeBallShow = 2f;
                break;
        }
    }

    /// <summary>
    /// Builds a live object holding the unlocking numbers. Store and Game each call this, so each
    /// scene has its own copy with the same values.
    /// </summary>
    private static ValuesUnlockBallsManager ValuesUnlockBalls()
    {
        ValuesUnlockBallsManager values = Make("ValuesUnlockBalls").AddComponent<ValuesUnlockBallsManager>();
        values.toBeisbolScoreBS = 5;
        values.toUELScoreBS = 15;
        values.toBasketSuccessPG = 2;
        values.toPlayaSuccess = 5;
        values.toJugueteScore = 3;
        values.toJugueteFail = 0;
        values.toUCLScore = 10;
        values.toUCLFail = 1;
        values.toBolicheSuccess = 10;
        values.toVoleiSuccessPerfects = 3;
        values.toMunSuccessPerfects = 5;
        return values;
    }

    /// <summary>
    /// Every object made here joins the loaded scene, since the GameObject constructor lists it. x
    /// and y are local, so a child's values are offsets from its parent.
    /// </summary>
    private static GameObject Make(string name, GameObject parent = null, bool active = true, float x = 0f, float y = 0f)
    {
        GameObject made = new GameObject(name);
        made.SetActive(active);
        made.transform.parent = parent?.transform;
        made.transform.localPosition = new Vector3(x, y, 0f);
        return made;
    }

    private static Text Label(string name, GameObject parent = null, string text = "")
    {
        Text label = Make(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    private static Image Picture(string name, Sprite sprite, GameObject parent = null, bool active = true)
    {
        Image picture = Make(name, parent, active).AddComponent<Image>();
        picture.sprite = sprite;
        return picture;
    }

    // A full-screen panel, hidden until its script shows it, animated in and "out".
    private static GameObject Panel(string name)
    {
        GameObject panel = Picture(name, null, null, false).gameObject;
        panel.AddComponent<Animator>();
        return panel;
    }

    // A sound prefab: only its clones play, each gone after its time.
    private static GameObject Sound(string name)
    {
        // With inScene false the prefab is not listed, so Frame never runs its scripts.
        // Instantiate copies both components into a listed clone and plays its AudioSource.
        GameObject sound = new GameObject(name, false);
        sound.AddComponent<AudioSource>();
        sound.AddComponent<DestroyObjectsManager>().timeLife = 2f;
        return sound;
    }
}
