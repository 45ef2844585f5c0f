/*
 * Drives the classroom scene from SceneTest with button clicks, key presses and fixed 0.01 s
 * frames, then checks clip names, score and level texts, panels and controller states. Each test
 * gets a freshly built scene, and most begin with NewGame. RunUntil returns the time a condition
 * took, so assertions can bound how long a transition lasted. The helpers read clip names from the
 * sprites, the clock hand's z angle, and the DistractionController's private timer state through
 * reflection.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class GameTests : SceneTest
{
    /// <summary>
    /// Starts a game through the splash button's click listeners without running a frame, so
    /// callers run a frame or Run before checking anything that updates per frame.
    /// </summary>
    void NewGame() { room.splashButton.onClick.Invoke(); }

    /// <summary>
    /// Gives the current clip name of every classmate sprite in sprite order, or null for a sprite
    /// with no clip.
    /// </summary>
    string[] ClassmateClips() { return room.classmateSprites.Select(Clip).ToArray(); }

    /// <summary>
    /// Builds the expected names as clip plus "_" plus each identifier, in the same order as
    /// ClassmateClips, so one array comparison checks that every classmate plays that clip;
    /// identifiers a and b with "IdleLoop" give "IdleLoop_a", "IdleLoop_b".
    /// </summary>
    string[] Classmates(string clip) { return Classroom.ClassmateIdentifiers.Select(id => clip + "_" + id).ToArray(); }

    /// <summary>
    /// The tests treat a falling value as the hand advancing: about -60 after 10/3 s means roughly
    /// 18 degrees a second, which reaches -360 after about 20 s of writing.
    /// </summary>
    float Hand() { return room.clockHand.localEulerAngles.z; }

    /// <summary>
    /// Reads the private instance field "timerState" by reflection and returns it boxed, so
    /// Assert.Equal compares it with a DistractionTimerState value through Equals; if the field
    /// were renamed, GetField would give null and this would throw.
    /// </summary>
    object DistractionTimer() { return typeof(DistractionController).GetField("timerState", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(room.distractions); }

    /// <summary>
    /// The teacher's clip is checked bare, the classmates' with their identifier suffixes, and the
    /// opponent's with "_Chris".
    /// </summary>
    void AssertClips(string teacher, string classmates, string chris)
    {
        Assert.Equal(teacher, Clip(room.teacherSprite));
        Assert.Equal(Classmates(classmates), ClassmateClips());
        Assert.Equal(chris + "_Chris", Clip(room.opponentSprite));
    }

    /// <summary>
    /// Any shown panel counts, so tests use this as a signal that the round has ended or the game
    /// has stopped.
    /// </summary>
    bool PanelShows() { return room.PanelButton() != null; }

    // Eats on the button whenever the teacher is not turned, until the round is over.
    void PlayRoundEating()
    {
        RunUntil(() =>
        {
            // Clicking while the teacher is turned would set off the game over panel, so clicks
            // are skipped in that state; RunUntil evaluates this once before each frame, giving at
            // most one click per 0.01 s frame.
            if (room.teacher.CurrentState != TeacherState.TurnedAround)
                room.eatButton.onClick.Invoke();
            // Returning true stops RunUntil; if the round is still on after 40 s, the test fails.
            return room.round.CurrentState != RoundState.InRound;
        }, 40);
    }

    [Fact]
    public void OpeningShowsTheSplashWithTheTeacherWaitingAndIgnoresEating()
    {
        Assert.True(room.panels.splashPanel.activeSelf);
        Assert.False(room.panels.gameOverPanel.activeSelf || room.panels.losePanel.activeSelf || room.panels.nextRoundPanel.activeSelf);
        Assert.Equal("WaitToStart", Clip(room.teacherSprite));
        // Press runs a frame after the key, and the extra second lets any delayed bite, including
        // the opponent's timed eating, show in the texts.
        Press(KeyCode.Z);
        room.eatButton.onClick.Invoke();
        Run(1);
        Assert.Equal("0", room.playerScoreText.text);
        Assert.Equal("0", room.opponentScoreText.text);
    }

    [Fact]
    public void NewGameStartsLevelOneWithTheTeacherWritingAndChrisEating()
    {
        NewGame();
        // One frame lets the started round update the clips and panels before they are read.
        Engine.RunFrame(Step);
        Assert.False(PanelShows());
        Assert.Equal("1", room.levelText.text);
        Assert.Equal("0", room.playerScoreText.text);
        AssertClips("WriteHigh", "IdleLoop", "EatLoop");
    }

    [Fact]
    public void EachEatPressAddsABiteAndThePlayerStopsEatingAFifthOfASecondAfterTheLast()
    {
        NewGame();
        Run(0.5f);
        Press(KeyCode.Z);
        Assert.Equal("1", room.playerScoreText.text);
        Assert.Equal("EatLoop_Player", Clip(room.playerSprite));
        Assert.True(room.playerNuggets.gameObject.activeSelf);
        // The button and the X and C keys each count as a bite like Z, so the four inputs give 4.
        room.eatButton.onClick.Invoke();
        Press(KeyCode.X);
        Press(KeyCode.C);
        Assert.Equal("4", room.playerScoreText.text);
        // Press already ran one 0.01 s frame, so 0.16 s have now passed since the last bite, which
        // is still under a fifth of a second.
        Run(0.15f);
        Assert.Equal("EatLoop_Player", Clip(room.playerSprite));
        // This makes 0.26 s since the last bite, past the 0.2 s after which the player goes idle
        // and the nuggets hide.
        Run(0.1f);
        Assert.Equal("IdleLoop_Player", Clip(room.playerSprite));
        Assert.False(room.playerNuggets.gameObject.activeSelf);
    }

    [Fact]
    public void TheTeacherWritesThreeRowsAndWalksBackBetweenThem()
    {
        NewGame();
        // A third of ten seconds into the first row, the first blocker is partly grown, the second
        // is untouched and the hand is near -60.
        Run(10f / 3);
        Assert.Equal("WriteHigh", Clip(room.teacherSprite));
        Assert.InRange(room.blockers[0].offsetMin.x, 350, 450);
        Assert.Equal(0, room.blockers[1].offsetMin.x);
        Assert.InRange(Hand(), -65, -55);

        // When the walk back starts, the first row's blocker is almost fully grown and the
        // distraction timer is paused for the walk.
        RunUntil(() => Clip(room.teacherSprite) == "WalkBack", 3.5f);
        Assert.InRange(room.blockers[0].offsetMin.x, 790, 800);
        Assert.Equal(DistractionTimerState.Paused, DistractionTimer());
        // The walk lasts about one second before the second row begins.
        Assert.InRange(RunUntil(() => Clip(room.teacherSprite) == "WriteMed", 1.2f), 0.9f, 1.1f);

        RunUntil(() => Clip(room.teacherSprite) == "WriteLow", 15);
        Assert.InRange(room.blockers[1].offsetMin.x, 790, 800);
        RunUntil(PanelShows, 15);
        // When the round ends, the hand has gone round to about -360, a full turn.
        Assert.InRange(Hand(), -360, -359);
    }

    [Fact]
    public void ChrisBitesOnATimerAndHisDistractionTurnsTheTeacher()
    {
        NewGame();
        Run(1.5f);
        // 9 to 11 bites in 1.5 s is about 6 to 7 a second at level one.
        Assert.InRange(int.Parse(room.opponentScoreText.text), 9, 11);

        room.opponent.TriggerDistraction();
        Assert.Equal("Anticipate_Chris", Clip(room.opponentSprite));
        Run(0.6f);
        Assert.Equal("AnticipateLoop_Chris", Clip(room.opponentSprite));
        // Elapsed time is measured from when the loop clip was seen, so the act starts 1.3 to 1.5
        // s into the anticipation loop.
        Assert.InRange(RunUntil(() => Clip(room.opponentSprite) == "Distraction_Chris", 2), 1.3f, 1.5f);
        RunUntil(() => Clip(room.opponentSprite) == "EatLoop_Chris", 1.1f);
        // The teacher turns about 0.4 s after Chris is back to eating, not while the act plays,
        // and Chris then looks to the front.
        Assert.InRange(RunUntil(() => room.teacher.CurrentState == TeacherState.TurnedAround, 1), 0.38f, 0.42f);
        Assert.Equal("PayingAttentionStart_Chris", Clip(room.opponentSprite));
    }

    [Fact]
    public void AClassmateActsOutAfterAnticipatingAndTheTeacherTurnsOnceTheActEnds()
    {
        NewGame();
        room.classmates[0].TriggerDistraction();
        Assert.Equal("Anticipate_a", Clip(room.classmateSprites[0]));
        Run(0.6f);
        Assert.Equal("AnticipateLoop_a", Clip(room.classmateSprites[0]));
        // A classmate's wait in the anticipation loop can vary, so only a wide window from 0.9 to
        // 2.5 s is checked, unlike the opponent's.
        Assert.InRange(RunUntil(() => Clip(room.classmateSprites[0]) == "Distraction_a", 2.5f), 0.9f, 2.5f);
        Assert.True(room.classmateParticles[0].gameObject.activeSelf);

        RunUntil(() => Clip(room.classmateSprites[0]) == "DistractionToIdle_a", 1.1f);
        // When the act finishes, the teacher has not turned yet; the turn comes about 0.4 s later.
        Assert.Equal(TeacherState.Writing, room.teacher.CurrentState);
        Assert.InRange(RunUntil(() => room.teacher.CurrentState == TeacherState.TurnedAround, 1), 0.38f, 0.42f);
        // The classmate who acted keeps its DistractionToIdle clip through the turn, while the
        // others switch to looking at the front.
        Assert.Equal("DistractionToIdle_a", Clip(room.classmateSprites[0]));
        Assert.Equal("PayingAttentionStart_b", Clip(room.classmateSprites[1]));
        RunUntil(() => Clip(room.classmateSprites[0]) == "IdleLoop_a", 0.5f);
        // The particles stay on until the acting classmate is back to idle.
        Assert.False(room.classmateParticles[0].gameObject.activeSelf);
    }

    [Fact]
    public void BatchesComeAfterFiveToEightSecondsOfWritingOneClassmateAtLevelOne()
    {
        NewGame();
        // The lower bound is 4.99 rather than 5 because 500 float additions of 0.01 can total
        // slightly less than 5.
        float waited = RunUntil(() => ClassmateClips().Any(clip => clip.StartsWith("Anticipate_")), 9.2f);
        Assert.InRange(waited, 4.99f, 9.2f);
        // At level one, a batch sets off exactly one classmate.
        Assert.Single(ClassmateClips(), clip => clip.StartsWith("Anticipate_"));
    }

    [Fact]
    public void WhenTheTeacherTurnsTheClassLooksToTheFrontThenGoesOn()
    {
        NewGame();
        Run(1);
        float hand = Hand();
        room.teacher.TurnAround();
        AssertClips("MonitoringStart", "PayingAttentionStart", "PayingAttentionStart");
        Run(0.5f);
        AssertClips("MonitoringLoop", "PayingAttentionLoop", "PayingAttentionLoop");
        // The hand does not move while the teacher is turned.
        Assert.Equal(hand, Hand());

        RunUntil(() => room.teacher.CurrentState == TeacherState.Writing, 0.6f);
        // The teacher's state is back to Writing while the clips still play their end of the turn;
        // the writing clips return about half a second later.
        AssertClips("MonitoringLoop", "PayingAttentionEnd", "PayingAttentionEnd");
        Run(0.5f);
        AssertClips("WriteHigh", "IdleLoop", "EatLoop");
        Assert.True(Hand() < hand);
    }

    [Fact]
    public void EatingWhileTheTeacherIsTurnedGetsThePlayerCaught()
    {
        NewGame();
        Run(0.5f);
        Press(KeyCode.Z);
        room.teacher.TurnAround();
        Press(KeyCode.Z);
        // The bite taken while the teacher is turned does not count; it only gets the player
        // caught.
        Assert.Equal("1", room.playerScoreText.text);
        Assert.Equal("AngryLoop", Clip(room.teacherSprite));
        Assert.True(room.panels.gameOverPanel.activeSelf);

        room.gameOverButton.onClick.Invoke();
        Assert.False(PanelShows());
        // The game over button resets the score and starts a round right away, with no frame run
        // in between.
        Assert.Equal("0", room.playerScoreText.text);
        Assert.Equal(RoundState.InRound, room.round.CurrentState);
    }

    [Fact]
    public void ARoundWonLeadsToTheNextLevelWithTheScoresKept()
    {
        NewGame();
        PlayRoundEating();
        Assert.True(room.panels.nextRoundPanel.activeSelf);
        string you = room.playerScoreText.text, chris = room.opponentScoreText.text;
        // PlayRoundEating keeps the player ahead of the opponent, so the round ends on the next
        // round panel and not the lose panel.
        Assert.True(int.Parse(you) > int.Parse(chris));

        room.nextRoundButton.onClick.Invoke();
        Engine.RunFrame(Step);
        Assert.False(PanelShows());
        Assert.Equal("2", room.levelText.text);
        // The score carries over into the next level, unlike after the game over and lose buttons.
        Assert.Equal(you, room.playerScoreText.text);
        Assert.Equal("WriteHigh", Clip(room.teacherSprite));
    }

    [Fact]
    public void ARoundEndingWithChrisAheadShowsTheLosePanel()
    {
        NewGame();
        // Without any eating, the opponent leads when the round ends; the 40 s limit covers a
        // round of about 20 s of writing plus the walks.
        RunUntil(PanelShows, 40);
        Assert.True(room.panels.losePanel.activeSelf);
        Assert.Equal(RoundState.GameOver, room.round.CurrentState);
        room.loseButton.onClick.Invoke();
        // The lose button clears the opponent's score and closes the panel immediately.
        Assert.Equal("0", room.opponentScoreText.text);
        Assert.False(PanelShows());
    }

    [Fact]
    public void PauseStopsTheTeacherTheDistractionsAndChrisUntilResumed()
    {
        NewGame();
        Run(1);
        room.round.PauseRound();
        string chris = room.opponentScoreText.text;
        float hand = Hand();
        // Nine seconds is longer than the longest wait between batches, so with the timer running
        // a classmate would have started anticipating; all of them staying idle shows the timer
        // was paused.
        Run(9);
        // While paused, the teacher shows the waiting clip and the opponent shows idle instead of
        // eating.
        AssertClips("WaitToStart", "IdleLoop", "IdleLoop");
        Assert.Equal(chris, room.opponentScoreText.text);
        Assert.Equal(hand, Hand());

        room.round.ResumeRound();
        Run(0.5f);
        AssertClips("WriteHigh", "IdleLoop", "EatLoop");
        Assert.NotEqual(chris, room.opponentScoreText.text);
        Assert.True(Hand() < hand);
    }

    [Fact]
    public void APauseDuringATurnEndsTheTurnAsBeforeAndTheRoundStillEnds()
    {
        NewGame();
        Run(0.5f);
        room.teacher.TurnAround();
        Run(0.5f);
        room.round.PauseRound();
        Run(2);
        room.round.ResumeRound();
        // The writing clip comes back half a second after resuming, so the two paused seconds
        // neither end the turn nor restart it.
        Assert.InRange(RunUntil(() => Clip(room.teacherSprite) == "WriteHigh", 1), 0.45f, 0.55f);
        RunUntil(PanelShows, 25);
        // The round still ends after the paused turn, and with no eating the opponent wins.
        Assert.True(room.panels.losePanel.activeSelf);
    }

    [Fact]
    public void APauseDuringTheWalkBackKeepsTheDistractionsPausedUntilTheWalkEndsOnly()
    {
        NewGame();
        RunUntil(() => Clip(room.teacherSprite) == "WalkBack", 7);
        room.round.PauseRound();
        Run(1);
        room.round.ResumeRound();
        // Resuming does not restart the distraction timer while the walk is still going.
        Assert.Equal(DistractionTimerState.Paused, DistractionTimer());
        RunUntil(() => Clip(room.teacherSprite) == "WriteMed", 1.1f);
        // The timer only starts waiting again once the second row begins, and a batch then follows
        // within 8 s.
        Assert.Equal(DistractionTimerState.WaitingForDistraction, DistractionTimer());
        RunUntil(() => ClassmateClips().Any(clip => clip.StartsWith("Anticipate")), 8);
    }

    [Fact]
    public void TheLeaderBorderShowsForWhoeverLeadsAndNeitherOnATie()
    {
        // The borders are checked without starting a game, by adding to the counters directly.
        Assert.False(room.playerBorder.activeSelf || room.opponentBorder.activeSelf);
        CounterScript.instance.Increase(2);
        Engine.RunFrame(Step);
        Assert.True(room.playerBorder.activeSelf);
        Assert.False(room.opponentBorder.activeSelf);
        OpponentCounterScript.instance.Increase(3);
        Engine.RunFrame(Step);
        Assert.False(room.playerBorder.activeSelf);
        Assert.True(room.opponentBorder.activeSelf);
        // Increase without an argument adds one, so 3 against 3 is a tie and both borders hide.
        CounterScript.instance.Increase();
        Engine.RunFrame(Step);
        Assert.False(room.playerBorder.activeSelf || room.opponentBorder.activeSelf);
    }

    [Fact]
    public void ControllersAreFoundByTypeAndFoundAgainInARebuiltScene()
    {
        Assert.Same(room.round, Singleton<RoundController>.instance);
        Assert.Same(room.teacher, InstanceController.GetInstance(typeof(TeacherController)));

        Engine.UnloadScene();
        // Unloading the scene clears the RoundController lookup, and building a new scene plus
        // running one frame registers the new controllers.
        Assert.True(Singleton<RoundController>.instance == null);
        Classroom rebuilt = Classroom.Build();
        Engine.RunFrame(Step);
        Assert.Same(rebuilt.round, Singleton<RoundController>.instance);
        Assert.Same(rebuilt.teacher, InstanceController.GetInstance(typeof(TeacherController)));

        // RegisterInstance stores the object under its own type, so it is found again with
        // typeof(Classroom).
        InstanceController.RegisterInstance(rebuilt);
        Assert.Same(rebuilt, InstanceController.GetInstance(typeof(Classroom)));
    }

    [Fact]
    public void EatingWhilePausedOrAfterGameOverDoesNothing()
    {
        NewGame();
        Run(0.5f);
        room.round.PauseRound();
        Press(KeyCode.Z);
        room.eatButton.onClick.Invoke();
        Assert.Equal("0", room.playerScoreText.text);
        Assert.Equal("IdleLoop_Player", Clip(room.playerSprite));

        room.round.ResumeRound();
        // Catching the student while the teacher is not turned leaves the round running.
        room.teacher.CatchStudent();
        Assert.Equal(RoundState.InRound, room.round.CurrentState);
        room.teacher.TurnAround();
        Press(KeyCode.Z);
        Assert.True(room.panels.gameOverPanel.activeSelf);
        Run(1.5f);
        // After game over, neither waiting nor a later key press adds a bite.
        Press(KeyCode.C);
        Assert.Equal("0", room.playerScoreText.text);
    }

    [Fact]
    public void AFakedDistractionBacksOffWithoutTurningTheTeacher()
    {
        NewGame();
        List<string> chris = new List<string>(), classmate = new List<string>();
        // Each listener records every clip start in order, so the whole sequence of a faked
        // distraction can be compared.
        room.opponentSprite.animationStartDelegate += chris.Add;
        room.classmateSprites[1].animationStartDelegate += classmate.Add;
        room.classmates[1].TriggerDistraction(true);
        room.opponent.TriggerDistraction(true);
        Run(4);
        // A faked distraction goes from anticipation back to the usual loop (eating for Chris,
        // idle for a classmate), with no act and no particles.
        Assert.Equal(new[] { "Anticipate_Chris", "AnticipateLoop_Chris", "AnticipateToIdle_Chris", "EatLoop_Chris" }, chris);
        Assert.Equal(new[] { "Anticipate_b", "AnticipateLoop_b", "AnticipateToIdle_b", "IdleLoop_b" }, classmate);
        Assert.False(room.classmateParticles[1].gameObject.activeSelf);
        Assert.Equal(TeacherState.Writing, room.teacher.CurrentState);

        room.teacher.TurnAround();
        // After a faked act, the classmate still reacts to a turn like the others.
        Assert.Equal("PayingAttentionStart_b", Clip(room.classmateSprites[1]));
    }

    [Fact]
    public void ChrisCatchesUpOnlyWhenTrailingByMoreThanTen()
    {
        NewGame();
        // At the start, the opponent trails by exactly ten, which does not trigger catching up, so
        // he eats at the normal rate of 6 to 8 a second.
        CounterScript.instance.Increase(10);
        Run(1);
        int normal = OpponentCounterScript.instance.CurrentCount;
        Assert.InRange(normal, 6, 8);

        // Now the opponent trails by about a hundred, and he gains more than 25 in the next
        // second.
        CounterScript.instance.Increase(100);
        Run(1);
        Assert.True(OpponentCounterScript.instance.CurrentCount - normal > 25);
    }

    [Fact]
    public void ChrisEatsFasterAtHigherLevels()
    {
        NewGame();
        Run(3);
        int levelOne = OpponentCounterScript.instance.CurrentCount;
        // The next round button raises the level even while a round is running, and scores are
        // kept, so the level five bites are counted as the difference from the earlier total.
        for (int level = 2; level <= 5; level++)
            room.nextRoundButton.onClick.Invoke();
        Assert.Equal("5", room.levelText.text);
        Run(3);
        int levelFive = OpponentCounterScript.instance.CurrentCount - levelOne;
        Assert.InRange(levelFive, levelOne * 1.4, levelOne * 1.8);
    }

    [Fact]
    public void TheTeacherTurnsSoonerAtHigherLevelsButNeverUnderAQuarterSecond()
    {
        NewGame();
        for (int level = 2; level <= 6; level++)
            room.nextRoundButton.onClick.Invoke();
        // At level six, a turn asked for in 0.4 s comes in about 0.3 s.
        room.teacher.TurnAroundIn(0.4f);
        Assert.InRange(RunUntil(() => room.teacher.CurrentState == TeacherState.TurnedAround, 1), 0.28f, 0.32f);

        for (int level = 7; level <= 11; level++)
            room.nextRoundButton.onClick.Invoke();
        room.teacher.TurnAroundIn(0.4f);
        // At level eleven it comes in about 0.25 s; if it kept shrinking by 0.1 s every five
        // levels it would be 0.2 s, so this is the floor.
        Assert.InRange(RunUntil(() => room.teacher.CurrentState == TeacherState.TurnedAround, 1), 0.23f, 0.27f);
    }

    [Fact]
    public void ATurnDuringTheWalkBackResumesTheWalkWhereItStopped()
    {
        NewGame();
        // Ending the distractions keeps any distraction from turning the teacher before the turn
        // this test makes.
        room.distractions.EndRound();
        RunUntil(() => Clip(room.teacherSprite) == "WalkBack", 7);
        Run(0.5f);
        float x = room.teacher.teacherObject.transform.position.x;
        Assert.InRange(x, -0.5f, 0.5f);
        room.teacher.TurnAround();
        RunUntil(() => Clip(room.teacherSprite) == "WalkBack", 1.1f);
        // After the turn, the walk resumes from where it stopped, or up to 0.1 behind it, and does
        // not start over.
        Assert.InRange(room.teacher.teacherObject.transform.position.x, x - 0.1f, x);
        // The remaining walk takes about half a second, the unfinished half of the roughly one
        // second walk.
        Assert.InRange(RunUntil(() => Clip(room.teacherSprite) == "WriteMed", 1), 0.4f, 0.6f);
    }

    [Fact]
    public void ANewGameAfterLaterLevelsResetsLevelScoresAndBlockers()
    {
        NewGame();
        room.nextRoundButton.onClick.Invoke();
        Run(0.5f);
        Press(KeyCode.Z);
        RunUntil(() => Clip(room.teacherSprite) == "WalkBack", 7);
        room.teacher.TurnAround();
        Press(KeyCode.Z);
        Assert.True(room.panels.gameOverPanel.activeSelf);

        room.gameOverButton.onClick.Invoke();
        Assert.Equal("1", room.levelText.text);
        Assert.Equal("0", room.playerScoreText.text);
        Assert.Equal("0", room.opponentScoreText.text);
        // The game over button resets the level, both scores and every blocker width at once.
        Assert.All(room.blockers, blocker => Assert.Equal(0, blocker.offsetMin.x));
        Engine.RunFrame(Step);
        Assert.Equal("WriteHigh", Clip(room.teacherSprite));
    }
}
