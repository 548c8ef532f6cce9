// The host's part of the scene files: builds the scenes "Loading" and "Game" out of GameObjects and
// components, with the fields set as the scene and prefab files would set them. Art is blank.
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

/// <summary>
/// Builds each scene's objects and fills the scripts' fields by hand; the Game builder also fills
/// buttons, which Host uses to refuse taps on hidden or disabled buttons.
/// </summary>
public static class Scenes
{
    /// <summary>The buttons the scripts hold and switch, by the handler they carry: "Type.Method".</summary>
    public static Dictionary<string, GameObject> buttons = new Dictionary<string, GameObject>();

    /// <summary>
    /// The object is parented with worldPositionStays false, so positions set later are relative to
    /// the parent. Its active state is set after parenting, so active false hides it and its
    /// subtree.
    /// </summary>
    static GameObject Node(string name, Transform parent, bool active = true, params Type[] components)
    {
        var go = new GameObject(name, components);
        if (parent != null) go.transform.SetParent(parent, false);
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Every label carries a RectTransform, so its transform can be cast to RectTransform, as the
    /// notification fields do.
    /// </summary>
    static TextMeshProUGUI Label(string name, Transform parent, string text, bool active = true)
    {
        var label = Node(name, parent, active, typeof(RectTransform)).AddComponent<TextMeshProUGUI>();
        label.text = text;
        return label;
    }

    /// <summary>
    /// The handler key is written with the indexer, so a second button for the same handler
    /// replaces the first. Text, when given, is a TextMeshPro label on the button object itself,
    /// which show prints in quotes.
    /// </summary>
    static GameObject ButtonNode(string name, Transform parent, string handler = null, string text = null)
    {
        var go = Node(name, parent, true, typeof(RectTransform), typeof(Button));
        if (text != null) go.AddComponent<TextMeshProUGUI>().text = text;
        if (handler != null) buttons[handler] = go;
        return go;
    }

    /// <summary>A button the scripts switch off by its Animator, CanvasGroup and ButtonEffect.</summary>
    static Button AnimatedButton(string name, Transform parent, string handler, string text)
    {
        // Same as ButtonNode plus the three components, returned as its Button for fields typed
        // Button.
        var go = ButtonNode(name, parent, handler, text);
        go.AddComponent<Animator>();
        go.AddComponent<CanvasGroup>();
        go.AddComponent<ButtonEffect>();
        return go.GetComponent<Button>();
    }

    /// <summary>
    /// Prefabs go through Engine.MakePrefab and, unlike Node, get no parent.
    /// </summary>
    static GameObject Prefab(string name, params Type[] components)
    {
        var go = new GameObject(name, components);
        Engine.MakePrefab(go);
        return go;
    }

    /// <summary>
    /// Names count up from zero, e.g. Sprites("BallSprite", 3) gives BallSprite0, BallSprite1 and
    /// BallSprite2.
    /// </summary>
    static Sprite[] Sprites(string name, int count)
    {
        return Enumerable.Range(0, count).Select(i => new Sprite(name + i)).ToArray();
    }

    /// <summary>
    /// Three AudioSource components sit on one object; each field keeps its own reference, because
    /// a lookup by type returns only one. Only the music clip is put on a source; the rest are
    /// handed over as fields.
    /// </summary>
    public static GameObject SoundBasePrefab()
    {
        var go = Prefab("SoundBase");
        var sound = go.AddComponent<SoundBase>();
        sound.musicSource = go.AddComponent<AudioSource>();
        sound.audioSource = go.AddComponent<AudioSource>();
        sound.loopsSource = go.AddComponent<AudioSource>();
        sound.musicSource.clip = new AudioClip("music", 120);
        sound.whoosh = new AudioClip("whoosh", 0.2f);
        sound.pop = new[] { new AudioClip("pop", 0.1f) };
        sound.score = new AudioClip("score", 0.1f);
        sound.click = new[] { new AudioClip("click", 0.1f) };
        sound.explode = new AudioClip("explode", 0.3f);
        sound.explodeObsticle = new AudioClip("explodeObstacle", 0.3f);
        sound.explodeBomb = new AudioClip("explodeBomb", 0.5f);
        sound.gameOver = new AudioClip("gameOver", 1);
        sound.special = new AudioClip("special", 0.5f);
        sound.nextLevel = new AudioClip("nextLevel", 1);
        sound.decreaseLevel = new AudioClip("decreaseLevel", 1);
        return go;
    }

    public static void Loading()
    {
        // The effect on this camera reaches Loading through its preloading field.
        var preloading = Node("Main Camera", null, true, typeof(Camera)).AddComponent<VignetteAndChromaticAberration>();
        Node("Loading", null).AddComponent<Loading>().preloading = preloading;
    }

    public static void Game()
    {
        // Cleared first so a second build of Game leaves no entries pointing at objects of the
        // earlier build.
        buttons.Clear();
        // Game builds its own camera and effect and hands them to SceneChanger below.
        var preloading = Node("Main Camera", null, true, typeof(Camera)).AddComponent<VignetteAndChromaticAberration>();
        var eventSystem = Node("EventSystem", null).AddComponent<EventSystem>();

        // GamePlay, Creator, Challenges and GoogleAds share this one root object.
        var manager = Node("GameManager", null);
        var gamePlay = manager.AddComponent<GamePlay>();
        var creator = manager.AddComponent<Creator>();
        manager.AddComponent<Challenges>();
        manager.AddComponent<GoogleAds>();

        // The board, in world units: dots fill the top from y = 4, the paddles and border are below.
        var game = Node("Game", null, false);
        // Paddles sit 5.5 units below the board's origin, each paddle 2.2 units left or right of
        // centre.
        var paddles = Node("Paddles", game.transform);
        paddles.transform.localPosition = new Vector3(0, -5.5f);
        var paddleBase = paddles.AddComponent<Paddle_Base>();
        paddleBase.leftPaddle = Paddle("LeftPaddle", paddles.transform, ElviRia.PaddleType.Left, -2.2f);
        paddleBase.rightPaddle = Paddle("RightPaddle", paddles.transform, ElviRia.PaddleType.Right, 2.2f);
        // Creator gets three empty containers under Game, for moving balls, static balls and
        // specials.
        creator.BallsMoving = Node("BallsMoving", game.transform);
        creator.BallsStatic = Node("BallsStatic", game.transform);
        creator.Specials = Node("Specials", game.transform);
        // The border is a trigger, so it reports contact without stopping a ball. Its tag is what
        // Host's Find falls back to for names it does not know.
        var border = Node("BottomBorder", game.transform, true, typeof(Collider2D));
        border.tag = Strings.bottomBorder;
        // At y = -7 it lies 1.5 units below the paddle row at -5.5.
        border.transform.localPosition = new Vector3(0, -7);
        border.GetComponent<Collider2D>().isTrigger = true;
        var tutorial = Node("Tutorial", game.transform).AddComponent<Tutorial>();
        // Both gesture sprites start inactive; gesture1 and gesture2 are the transforms of these
        // same objects.
        tutorial.sp1 = Node("GestureLeft", tutorial.transform, false, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
        tutorial.sp2 = Node("GestureRight", tutorial.transform, false, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
        tutorial.gesture1 = tutorial.sp1.transform;
        tutorial.gesture2 = tutorial.sp2.transform;
        gamePlay.tutorial = tutorial;

        // Ball and MainBall prefabs are built alike and differ only in the component type.
        creator.ball_prefab = BallPrefab<Ball>("Ball");
        creator.mainBall_prefab = BallPrefab<MainBall>("MainBall");
        // The obstacle's parts are added at creation, then wired into Obsticle's fields.
        var obstacle = Prefab("Obstacle", typeof(SpriteRenderer), typeof(CircleCollider2D), typeof(ParticleSystem));
        var obsticle = obstacle.AddComponent<Obsticle>();
        obsticle.spriteRenderer = obstacle.GetComponent<SpriteRenderer>();
        obsticle.ccollider = obstacle.GetComponent<CircleCollider2D>();
        creator.obsticle_prefab = obstacle;
        var activator = Prefab("Activator", typeof(SpriteRenderer), typeof(CircleCollider2D));
        activator.AddComponent<SpecialActivator>().spriteRenderer = activator.GetComponent<SpriteRenderer>();
        creator.specialActivator_prefab = activator;
        // The shield's collider is a trigger, like the bottom border's.
        var shield = Prefab("Shield", typeof(CircleCollider2D), typeof(Shield));
        shield.GetComponent<CircleCollider2D>().isTrigger = true;
        creator.shield_prefab = shield;
        creator.bomb_prefab = Prefab("Bomb", typeof(Bomb));
        creator.explosion_prefab = Prefab("Explosion", typeof(ParticleSystem));
        creator.bombExplosion_prefab = Prefab("BombExplosion", typeof(ParticleSystem));
        creator.flame_prefab = Prefab("Flame", typeof(ParticleSystem));
        creator.flameBall_prefab = Prefab("FlameBall", typeof(ParticleSystem));
        creator.timeSlow_prefab = Prefab("TimeSlow", typeof(ParticleSystem));
        // Tail0, Tail1 and Tail2, each holding only a ParticleSystem.
        creator.tails = Enumerable.Range(0, 3).Select(i => Prefab("Tail" + i, typeof(ParticleSystem))).ToArray();
        creator.skins = Sprites("BallSprite", 3);
        creator.spriteNormal = new Sprite("BallNormal");
        creator.spriteFreeze = new Sprite("BallFrozen");

        // The canvas holds every screen; of its children only Notifications and Popups start
        // active.
        var canvas = Node("Canvas", null, true, typeof(RectTransform)).transform;
        // SceneChanger gets its own root object with no children, so show never prints it.
        var changer = new GameObject("SceneChanger").AddComponent<SceneChanger>();
        changer.preloading = preloading;
        // Host.Tap reads this event system's enabled flag to refuse taps during a screen change.
        changer.eventSystem = eventSystem;
        changer.Game = game;

        // Every screen root is built inactive and handed to SceneChanger.
        changer.TopBar = Node("TopBar", canvas, false, typeof(RectTransform));
        var health = Node("Health", changer.TopBar.transform, true, typeof(RectTransform)).AddComponent<HealthBar>();
        // Lives starts with empty text and InfinityLives starts hidden.
        health.text = Label("Lives", health.transform, "");
        health.infinityLifeBar = Label("InfinityLives", health.transform, "INFINITE", false).gameObject;
        health.particle = Node("Sparkle", health.transform, false, typeof(AutoHide));
        health.cBad = Color.red;
        var energy = Node("Energy", changer.TopBar.transform, true, typeof(RectTransform)).AddComponent<EnergyBar>();
        energy.text = Label("Amount", energy.transform, "");
        energy.particle = Node("Sparkle", energy.transform, false, typeof(AutoHide));

        changer.MenuUI = Node("MenuUI", canvas, false, typeof(RectTransform));
        var menu = changer.MenuUI.AddComponent<SceneMenu>();
        // The three titles share the name Title, so while all are active show prints one line,
        // Title "LEVEL" x3; only the fields tell them apart.
        menu.titleLevel = Label("Title", menu.transform, "LEVEL").gameObject;
        menu.titleClassic = Label("Title", menu.transform, "CLASSIC").gameObject;
        menu.titleHard = Label("Title", menu.transform, "HARD").gameObject;
        menu.textPlay = Label("Play", menu.transform, "PLAY");
        menu.textScore = Label("Score", menu.transform, "");
        menu.levelMinus = Label("LevelMinus", menu.transform, "-1", false);
        menu.cLevel = new Color(0.3f, 0.8f, 1);
        menu.cClassic = new Color(1, 0.8f, 0.3f);
        menu.cHard = new Color(1, 0.3f, 0.3f);
        // Registered under SceneMenu.ToSpin, so a tap on that handler is refused while this button
        // is hidden or switched off.
        menu.spinButton = AnimatedButton("Spin", menu.transform, "SceneMenu.ToSpin", "SPIN");

        changer.GameUI = Node("GameUI", canvas, false, typeof(RectTransform));
        changer.GameUI.AddComponent<SceneGame>();
        var gameUI = changer.GameUI.transform;
        // The score uses the legacy Text component, which show reads when no TextMeshPro label
        // exists.
        gamePlay.scoreLabel = Node("Score", gameUI, true, typeof(RectTransform)).AddComponent<Text>();
        gamePlay.cOriginal = Color.white;
        gamePlay.cGood = Color.white;
        gamePlay.cBad = Color.red;
        var doubleScore = Node("DoubleScore", gameUI, true, typeof(RectTransform)).AddComponent<DoubleScore>();
        doubleScore.boosterDoubleSlider = Node("Progress", doubleScore.transform, true, typeof(RectTransform)).AddComponent<Slider>();
        doubleScore.text = Node("Label", doubleScore.transform, true, typeof(RectTransform)).AddComponent<Text>();
        doubleScore.text.text = "x2";
        doubleScore.cOriginal = Color.white;
        doubleScore.cGood = Color.white;
        doubleScore.cBad = Color.red;
        doubleScore.cBooster = Color.white;
        gamePlay.doubleScore = doubleScore;
        gamePlay.continueParent = Node("Continues", gameUI, true, typeof(RectTransform));
        // Three identical Continue labels fold into one show line ending in x3.
        gamePlay.continue1 = Label("Continue", gamePlay.continueParent.transform, "O").gameObject;
        gamePlay.continue2 = Label("Continue", gamePlay.continueParent.transform, "O").gameObject;
        gamePlay.continue3 = Label("Continue", gamePlay.continueParent.transform, "O").gameObject;
        gamePlay.startBoosters = Node("StartBoosters", gameUI, false, typeof(RectTransform));
        // The start-booster group itself is registered for GamePlay.AddStartBooster. It has no
        // Button, so that tap is allowed exactly when the group is active, and it starts inactive.
        buttons["GamePlay.AddStartBooster"] = gamePlay.startBoosters;
        // The three booster buttons carry no handler and are not registered.
        ButtonNode("Bomb", gamePlay.startBoosters.transform, null, "BOMB 1");
        ButtonNode("DoubleScore", gamePlay.startBoosters.transform, null, "DOUBLE SCORE 2");
        ButtonNode("FlameBall", gamePlay.startBoosters.transform, null, "FLAME BALL 3");
        var review = Node("ReviewBar", gameUI, false, typeof(RectTransform)).AddComponent<ReviewBar>();
        review.initialBar = Label("Question", review.transform, "DO YOU LIKE THE GAME?").gameObject;
        review.shareBar = Label("ShareBar", review.transform, "INVITE YOUR FRIENDS").gameObject;
        review.giftBar = Label("GiftBar", review.transform, "+5 ENERGY").gameObject;
        gamePlay.reviewBar = review;
        // The cast holds because the node is created with a RectTransform.
        paddleBase.pauseRect = (RectTransform)ButtonNode("Pause", gameUI, null, "II").transform;

        changer.GamePauseUI = Node("GamePauseUI", canvas, false, typeof(RectTransform));
        var pause = changer.GamePauseUI.AddComponent<ScenePauseGame>();
        pause.retryButton = ButtonNode("Retry", pause.transform, "ScenePauseGame.Retry", "RETRY");
        // The pause screen gets its own three challenge bars, separate from ChallengeUI's.
        pause.challengeBars = ChallengeBars(pause.transform);

        changer.GameEndUI = Node("GameEndUI", canvas, false, typeof(RectTransform));
        var end = changer.GameEndUI.AddComponent<SceneEndGame>();
        end.watchAdButton = ButtonNode("WatchAd", end.transform, "SceneEndGame.WatchVideo", "WATCH AD");
        end.rateButton = ButtonNode("Rate", end.transform, "SceneEndGame.Rate", "RATE");
        // Created without text, so the TextMeshPro label added next is the only one on this
        // button.
        end.energyButton = ButtonNode("SpendEnergy", end.transform, "SceneEndGame.SpendEnergy");
        end.energyLabel = end.energyButton.AddComponent<TextMeshProUGUI>();
        end.shareButton = ButtonNode("Share", end.transform, "SceneEndGame.FBShare", "SHARE");
        end.retryButton = ButtonNode("Retry", end.transform, "SceneEndGame.Retry", "RETRY");
        // Four inactive placeholders, 100 units apart at y = 0, -100, -200 and -300.
        var places = Enumerable.Range(1, 4).Select(i => Node("Place", end.transform, false)).ToArray();
        for (int i = 0; i < 4; i++) places[i].transform.localPosition = new Vector3(0, -100 * i);
        end.placeholder1 = places[0];
        end.placeholder2 = places[1];
        end.placeholder3 = places[2];
        end.placeholder4 = places[3];

        changer.HealthShopUI = Node("HealthShopUI", canvas, false, typeof(RectTransform));
        var healthShop = changer.HealthShopUI.AddComponent<SceneShopHealth>();
        // prices and counts pair by index, so the labels read "+1 LIVES FOR 5 ENERGY", "+3 LIVES
        // FOR 12 ENERGY" and "+5 LIVES FOR 20 ENERGY".
        healthShop.prices = new[] { 5, 12, 20 };
        healthShop.counts = new[] { 1, 3, 5 };
        healthShop.infinityPrice = 50;
        for (int i = 0; i < 3; i++)
            Label("Pack" + i, healthShop.transform, "+" + healthShop.counts[i] + " LIVES FOR " + healthShop.prices[i] + " ENERGY");
        // The button text spells out 50 on its own, so it must follow infinityPrice by hand.
        healthShop.infinity = AnimatedButton("Infinity", healthShop.transform, "SceneShopHealth.BuyInfinity", "INFINITE LIVES FOR 50 ENERGY");

        changer.EnergyShopUI = Node("EnergyShopUI", canvas, false, typeof(RectTransform));
        var energyShop = changer.EnergyShopUI.AddComponent<SceneShopEnergy>();
        // Only the amounts are set here; the amount and price labels start empty.
        energyShop.amounts = new[] { 10, 50, 150 };
        energyShop.amountLabels = Enumerable.Range(0, 3).Select(i => Label("Amount" + i, energyShop.transform, "")).ToArray();
        energyShop.pricesLabels = Enumerable.Range(0, 3).Select(i => Label("Price" + i, energyShop.transform, "")).ToArray();

        changer.SpinUI = Node("SpinUI", canvas, false, typeof(RectTransform));
        var wheel = changer.SpinUI.AddComponent<SceneSpin>();
        wheel.spinWheel = Node("Wheel", wheel.transform, true, typeof(RectTransform)).transform;
        wheel.text = Label("SpinTime", wheel.transform, "");
        wheel.progressBar = Label("Activity", wheel.transform, "");
        wheel.progress = (RectTransform)Node("ActivityBar", wheel.transform, true, typeof(RectTransform)).transform;
        // A single empty curve is the wheel's only animation curve.
        wheel.animationCurves = new List<AnimationCurve> { new AnimationCurve() };

        changer.SkinsUI = Node("SkinsUI", canvas, false, typeof(RectTransform));
        var skins = changer.SkinsUI.AddComponent<SceneSkins>();
        // Skins 0 to 2 unlock at levels 0, 10 and 20.
        skins.buttons = Enumerable.Range(0, 3).Select(i => Skin<SkinButton>("Skin" + i, skins.transform, i)).ToArray();
        changer.SkinsSpriteUI = Node("SkinsSpriteUI", canvas, false, typeof(RectTransform));
        var sprites = changer.SkinsSpriteUI.AddComponent<SceneSkinsSprite>();
        sprites.buttons = Enumerable.Range(0, 3).Select(i => Skin<SkinButtonSprite>("BallSkin" + i, sprites.transform, i)).ToArray();

        changer.ChallengeUI = Node("ChallengeUI", canvas, false, typeof(RectTransform));
        var challenge = changer.ChallengeUI.AddComponent<SceneChallenge>();
        challenge.text = Label("Number", challenge.transform, "");
        challenge.challengeBars = ChallengeBars(challenge.transform);

        changer.SettingsUI = Node("SettingsUI", canvas, false, typeof(RectTransform));
        var settings = changer.SettingsUI.AddComponent<SceneSettings>();
        settings.soundOn = new Sprite("SoundOn");
        settings.soundOff = new Sprite("SoundOff");
        settings.musicOn = new Sprite("MusicOn");
        settings.musicOff = new Sprite("MusicOff");
        settings.txt_Sound = Label("Sounds", settings.transform, "");
        settings.soundImage = settings.txt_Sound.gameObject.AddComponent<Image>();
        settings.txt_Music = Label("Music", settings.transform, "");
        settings.musicImage = settings.txt_Music.gameObject.AddComponent<Image>();
        // The Facebook login button has no handler and is not registered, so no tap is checked
        // against it.
        settings.txt_FBLogin = Label("Label", ButtonNode("FacebookLogin", settings.transform).transform, "");
        settings.loginFBInfo = Label("FacebookInfo", settings.transform, "LOG IN TO PLAY WITH FRIENDS").gameObject;

        changer.MissionsUI = Node("MissionsUI", canvas, false, typeof(RectTransform));
        changer.MissionsUI.AddComponent<SceneMissions>();

        var notifications = Node("Notifications", canvas, true, typeof(RectTransform)).AddComponent<Notifications>();
        // The casts hold because Label and Node both create RectTransforms here.
        notifications.challenge = (RectTransform)Label("ChallengeCompleted", notifications.transform, "CHALLENGE COMPLETED").transform;
        notifications.newLevel = (RectTransform)Node("NewLevel", notifications.transform, true, typeof(RectTransform)).transform;
        notifications.newLevelTitle = Label("Title", notifications.newLevel, "");
        // The chained assignment gives both notifications the anchored position (0, 50).
        notifications.challenge.anchoredPosition = notifications.newLevel.anchoredPosition = new Vector2(0, 50);

        var popups = Node("Popups", canvas, true, typeof(RectTransform)).AddComponent<Popups_Base>();
        // Shadow and MissionsPopup start inactive under Popups.
        popups.shadow = Node("Shadow", popups.transform, false, typeof(RectTransform));
        var popup = Node("MissionsPopup", popups.transform, false, typeof(RectTransform), typeof(CanvasGroup));
        Label("Text", popup.transform, "MISSIONS: SHARE THE GAME, RATE IT");
        popups.popup = popup.AddComponent<Popup>();
        // The CanvasGroup was added with the popup node, so Popup's group is that same component.
        popups.popup.group = popup.GetComponent<CanvasGroup>();
    }

    /// <summary>
    /// Each paddle has a Rigidbody2D, HingeJoint2D and SpriteRenderer. Gravity is zeroed so the
    /// body does not fall, and paddlePosOriginX keeps the x it was placed at.
    /// </summary>
    static Paddle Paddle(string name, Transform parent, ElviRia.PaddleType type, float x)
    {
        var go = Node(name, parent, true, typeof(Rigidbody2D), typeof(HingeJoint2D), typeof(SpriteRenderer));
        go.transform.localPosition = new Vector3(x, 0);
        var paddle = go.AddComponent<Paddle>();
        paddle.type = type;
        paddle.rigid = go.GetComponent<Rigidbody2D>();
        paddle.rigid.gravityScale = 0;
        paddle.joint = go.GetComponent<HingeJoint2D>();
        paddle.paddleRenderer = go.GetComponent<SpriteRenderer>();
        paddle.paddleTransform = go.transform;
        paddle.paddlePosOriginX = x;
        paddle.paddleColorOrigin = Color.white;
        paddle.paddleColorBad = Color.red;
        return paddle;
    }

    /// <summary>
    /// Balls are kinematic bodies, so gravity and forces do not move them, with a 0.3 radius
    /// collider; Back and Front are child sprite objects.
    /// </summary>
    static GameObject BallPrefab<T>(string name) where T : Ball
    {
        var go = Prefab(name, typeof(Rigidbody2D), typeof(CircleCollider2D));
        var ball = go.AddComponent<T>();
        ball.rigid = go.GetComponent<Rigidbody2D>();
        ball.rigid.bodyType = RigidbodyType2D.Kinematic;
        ball.ccollider = go.GetComponent<CircleCollider2D>();
        ball.ccollider.radius = 0.3f;
        ball.back = Node("Back", go.transform, true, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
        ball.front = Node("Front", go.transform, true, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
        Engine.MakePrefab(go);
        return go;
    }

    /// <summary>
    /// Three bars named Challenge1 to Challenge3, each with its own seventeen icons, ChallengeIcon0
    /// to ChallengeIcon16.
    /// </summary>
    static ChallengeBar[] ChallengeBars(Transform parent)
    {
        return Enumerable.Range(1, 3).Select(i =>
        {
            var bar = Node("Challenge" + i, parent, true, typeof(RectTransform)).AddComponent<ChallengeBar>();
            bar.txt_name = Label("Name", bar.transform, "");
            bar.image = Node("Icon", bar.transform, true, typeof(RectTransform)).AddComponent<Image>();
            bar.txt_progress = Label("Progress", bar.transform, "");
            bar.progress = (RectTransform)Node("Bar", bar.transform, true, typeof(RectTransform)).transform;
            bar.sprites = Sprites("ChallengeIcon", 17);
            return bar;
        }).ToArray();
    }

    /// <summary>
    /// T is only known as MonoBehaviour, so the fields are set through dynamic and bound by name at
    /// run time. SkinButton and SkinButtonSprite both need fields with these names.
    /// </summary>
    static T Skin<T>(string name, Transform parent, int type) where T : MonoBehaviour
    {
        var go = ButtonNode(name, parent);
        dynamic skin = go.AddComponent<T>();
        skin.setter = Label("Selected", go.transform, "SELECTED").gameObject;
        // The lock text and the unlock level both come from type times ten, e.g. type 2 gives
        // "LEVEL 20" and levelToUnlock 20.
        skin.locked = Label("Locked", go.transform, "LEVEL " + (type * 10)).gameObject;
        skin.skin = Node("Preview", go.transform);
        skin.type = type;
        skin.levelToUnlock = type * 10;
        return (T)skin;
    }
}
