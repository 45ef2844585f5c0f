/*
 * Builds the whole classroom in code: one GameObject for each text, border, blocker, sprite,
 * particle system, button and panel, then the game's controllers, with their fields pointed at
 * those objects. Each GameObject and component registers with the engine as it is created, so the
 * order of statements in Build is also the order in which the behaviours wake and start on the
 * first frame. After Build, the host only reads the scene back through PanelButton and Status.
 * These look at which panel and border are active, the text strings and each sprite's current
 * clip.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scene: builds the classroom's objects with the game's components and sets their fields as
/// the scene file would. Creation order is Start order, so the round controller comes last.
/// </summary>
public class Classroom
{
    /// <summary>
    /// Each character names one classmate, and the string's length sizes all three classmate
    /// arrays, so the four letters give four classmates. Changing the string resizes the arrays
    /// together.
    /// </summary>
    public const string ClassmateIdentifiers = "abcd";

    public Text playerScoreText, opponentScoreText, levelText;
    public GameObject playerBorder, opponentBorder;
    public RectTransform clockHand;
    /// <summary>
    /// Three blockers, one for each row built in the loop below.
    /// </summary>
    public RectTransform[] blockers = new RectTransform[3];
    public LWFSprite teacherSprite, playerSprite, opponentSprite;
    public LWFSprite[] classmateSprites = new LWFSprite[ClassmateIdentifiers.Length];
    public ParticleSystem playerNuggets, opponentNuggets;
    public ParticleSystem[] classmateParticles = new ParticleSystem[ClassmateIdentifiers.Length];
    public Distraction[] classmates = new Distraction[ClassmateIdentifiers.Length];
    public Button eatButton, splashButton, gameOverButton, loseButton, nextRoundButton;
    public PanelController panels;
    public TeacherController teacher;
    public OpponentController opponent;
    public DistractionController distractions;
    public RoundController round;

    public static Classroom Build()
    {
        Classroom room = new Classroom();
        room.playerScoreText = new GameObject("PlayerScore").AddComponent<Text>();
        room.opponentScoreText = new GameObject("OpponentScore").AddComponent<Text>();
        room.levelText = new GameObject("Level").AddComponent<Text>();
        room.playerBorder = new GameObject("PlayerBorder");
        room.opponentBorder = new GameObject("OpponentBorder");
        room.clockHand = new GameObject("ClockHand").AddComponent<RectTransform>();
        // Each blocker is an 800-wide band 100 high, stacked downward by row: row 0 spans y from
        // -100 to 0, row 1 from -200 to -100, and row 2 from -300 to -200.
        for (int row = 0; row < room.blockers.Length; row++)
        {
            room.blockers[row] = new GameObject("Blocker" + row).AddComponent<RectTransform>();
            room.blockers[row].offsetMin = new Vector2(0, -100 * (row + 1));
            room.blockers[row].offsetMax = new Vector2(800, -100 * row);
        }

        // The second argument picks the flags file. The teacher, player and opponent each have
        // their own file, while every classmate shares "Classmates".
        room.teacherSprite = Sprite("Teacher", "Teacher");
        room.playerSprite = Sprite("Player", "Player");
        room.playerNuggets = new GameObject("PlayerNuggets").AddComponent<ParticleSystem>();
        room.opponentSprite = Sprite("Chris", "Chris");
        room.opponentNuggets = new GameObject("ChrisNuggets").AddComponent<ParticleSystem>();
        for (int i = 0; i < room.classmates.Length; i++)
        {
            room.classmateSprites[i] = Sprite("Classmate_" + ClassmateIdentifiers[i], "Classmates");
            room.classmateParticles[i] = new GameObject("ClassmateParticles_" + ClassmateIdentifiers[i]).AddComponent<ParticleSystem>();
        }
        room.eatButton = new GameObject("EatButton").AddComponent<Button>();

        // Panel returns the panel object for the PanelController field and, through its out
        // parameter, fills the matching button field of the room, which PanelButton later hands
        // out.
        PanelController panels = room.panels = new GameObject("Panels").AddComponent<PanelController>();
        panels.splashPanel = Panel("SplashPanel", out room.splashButton, false);
        panels.gameOverPanel = Panel("GameOverPanel", out room.gameOverButton, false);
        panels.losePanel = Panel("LosePanel", out room.loseButton, false);
        panels.nextRoundPanel = Panel("NextRoundPanel", out room.nextRoundButton, true);

        // The counters are not kept on the room. They only get the score texts, and Status reads
        // those texts back.
        new GameObject("PlayerCounter").AddComponent<CounterScript>().counterText = room.playerScoreText;
        new GameObject("OpponentCounter").AddComponent<OpponentCounterScript>().counterText = room.opponentScoreText;

        // The teacher's controller sits on the teacher sprite's own object. The margins and row
        // values are fixed here, as the scene file would set them.
        TeacherController teacher = room.teacher = room.teacherSprite.gameObject.AddComponent<TeacherController>();
        teacher.teacherSprite = room.teacherSprite;
        teacher.teacherObject = room.teacherSprite.gameObject;
        teacher.clockHand = room.clockHand;
        teacher.blockers = room.blockers;
        teacher.blockerLeft = 0;
        teacher.topMargin = 3;
        teacher.rowDiff = 1;
        teacher.leftMargin = -4;
        teacher.rightMargin = 4;

        // The player's controller is not stored on the room, so it can only be reached through the
        // player sprite's object.
        PlayerController player = room.playerSprite.gameObject.AddComponent<PlayerController>();
        player.playerSprite = room.playerSprite;
        player.nuggetEat = room.playerNuggets;

        room.opponent = room.opponentSprite.gameObject.AddComponent<OpponentController>();
        room.opponent.opponentSprite = room.opponentSprite;
        room.opponent.nuggetEat = room.opponentNuggets;

        for (int i = 0; i < room.classmates.Length; i++)
        {
            // Each classmate's Distraction gets its sprite, its particles and its letter as a
            // string, so index 0 gets "a".
            Distraction classmate = room.classmates[i] = room.classmateSprites[i].gameObject.AddComponent<Distraction>();
            classmate.distractionLWF = room.classmateSprites[i];
            classmate.distractPS = room.classmateParticles[i];
            classmate.distractionIdentifier = ClassmateIdentifiers[i].ToString();
        }
        room.distractions = new GameObject("Distractions").AddComponent<DistractionController>();
        room.distractions.allDistractions = room.classmates;

        room.eatButton.gameObject.AddComponent<EatButton>().eatButton = room.eatButton;

        // The round controller gets the level text and both borders, which are the same objects
        // Status reports as the level and the leader.
        room.round = new GameObject("Round").AddComponent<RoundController>();
        room.round.levelText = room.levelText;
        room.round.playerBorder = room.playerBorder;
        room.round.opponentBorder = room.opponentBorder;
        return room;
    }

    /// <summary>
    /// Every sprite points at the same blank data and texture, and only its flags file differs.
    /// With flags "Chris" the path becomes Assets/Resources/LWF/Chris.txt.
    /// </summary>
    static LWFSprite Sprite(string name, string flags)
    {
        LWFSprite sprite = new GameObject(name).AddComponent<LWFSprite>();
        sprite.animationBytesAsset.assetPath = "Assets/Resources/LWF/BlankData.bytes";
        sprite.animationTextureAsset.assetPath = "Assets/Resources/LWF/BlankTexture.png";
        sprite.animationFlagsAsset.assetPath = "Assets/Resources/LWF/" + flags + ".txt";
        return sprite;
    }

    static GameObject Panel(string name, out Button button, bool nextRound)
    {
        GameObject panel = new GameObject(name);
        button = panel.AddComponent<Button>();
        PanelScript script = panel.AddComponent<PanelScript>();
        // Only the next-round panel's button starts the next round. The splash, game over and lose
        // buttons all start a new game.
        if (nextRound)
            button.onClick.AddListener(script.TriggerNextRound);
        else
            button.onClick.AddListener(script.TriggerNewGame);
        return panel;
    }

    /// <summary>The button of the panel on screen, or null when none shows.</summary>
    public Button PanelButton()
    {
        // The panels are checked in a fixed order, so if two are active at once, the earlier one
        // in this list wins. For example, the splash panel wins over the game over panel.
        if (panels.splashPanel.activeSelf) return splashButton;
        if (panels.gameOverPanel.activeSelf) return gameOverButton;
        if (panels.losePanel.activeSelf) return loseButton;
        if (panels.nextRoundPanel.activeSelf) return nextRoundButton;
        return null;
    }

    /// <summary>What a player sees: panel, level, both scores, whose border shows, each sprite's clip.</summary>
    public string Status()
    {
        Button shown = PanelButton();
        // Since AddComponent gives the button its GameObject's name, the button of "SplashPanel"
        // is named "SplashPanel" too, and this line turns it into "Splash".
        string panel = shown == null ? "none" : shown.name.Replace("Panel", string.Empty);
        // The player's border is checked first, so if both borders are active the leader reads
        // "you".
        string border = playerBorder.activeSelf ? "you" : opponentBorder.activeSelf ? "Chris" : "none";
        // The clips always come in the same order: the teacher, the player, the opponent, then the
        // classmates in letter order.
        string clips = Clip(teacherSprite) + " " + Clip(playerSprite) + " " + Clip(opponentSprite);
        foreach (LWFSprite sprite in classmateSprites)
            clips += " " + Clip(sprite);
        return "panel " + panel + " | level " + levelText.text + " | you " + playerScoreText.text + " Chris " + opponentScoreText.text
            + " | leader " + border + " | " + clips;
    }

    static string Clip(LWFSprite sprite)
    {
        // A sprite that has no clip yet shows as "-" so that every sprite keeps its place in the
        // line.
        return sprite.currentAnimationClip == null ? "-" : sprite.currentAnimationClip.animInfo.animation;
    }
}
