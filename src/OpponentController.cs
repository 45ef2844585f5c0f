/*
 * Runs the computer opponent as a state machine whose changes all go through ChangeState.
 * ChangeState picks the sprite animation and toggles the nugget particle, ignores repeats, and
 * records the previous state for ResumeRound. Update raises the opponent counter on a timer while
 * the opponent eats, and it runs the distraction countdown. Sprite completion and teacher
 * turn-around callbacks move the opponent between states. A distraction plays Anticipation and
 * then, after the countdown, either Farting, which makes the teacher turn, or ReturnToIdle for a
 * fake one.
 */
using UnityEngine;

public class OpponentController : Singleton<OpponentController> {
    /// <summary>
    /// Seconds between counter increments at difficulty 1; difficulty 0 gives 0.165.
    /// </summary>
    private const float nextEatBaseTime  = 0.15f;

    private const float nextDistractionBaseTime = 2.0f;

    /// <summary>
    /// Each difficulty step shortens the interval by this much. At difficulty 11 the interval
    /// reaches zero, and from then on the counter rises once per frame.
    /// </summary>
    private const float difficultyModifier = 0.015f;

    public LWFSprite          opponentSprite;

    public ParticleSystem     nuggetEat;

    private PlayerState     state;
    private PlayerState     lastState;
    private float           nextEatTimer;
    private float           nextDistractionTime;
    private int             difficulty;
    /// <summary>
    /// Set to false by a fake TriggerDistraction, so the countdown ends in ReturnToIdle instead of
    /// Farting.
    /// </summary>
    private bool shouldDistract = true;

    void Start () {
        TeacherController.instance.TurnAroundDelegate += TeacherTurnAroundHandler;
        opponentSprite.animationCompleteDelegate += OnAnimationComplete;
        ChangeState(PlayerState.Eating);
        // This runs after ChangeState(Eating) has shown the particle, so the opponent starts
        // eating with it hidden.
        nuggetEat.gameObject.SetActive(false);
    }
    void Update () {
        // Anticipation and Farting also count as eating, so the counter keeps rising during a
        // distraction; every other state stops it.
        if (state == PlayerState.Eating || state == PlayerState.Anticipation || state == PlayerState.Farting) {
            nextEatTimer -= Time.deltaTime;
            if (nextEatTimer <= 0) {
                OpponentCounterScript.instance.Increase();
                // Example: difficulty 3 gives 0.15 - 0.015 * 2 = 0.12 seconds.
                nextEatTimer = nextEatBaseTime - difficultyModifier * (difficulty - 1);

                // computer cheats if noobs
                int playerCount = CounterScript.instance.CurrentCount;
                int computerCount = OpponentCounterScript.instance.CurrentCount;
                int countDiff = playerCount - computerCount;

                // When the player leads by more than 10, the interval is divided by lead / 10. A
                // lead of 25 turns 0.12 into 0.048, while a lead of 10 or less leaves it
                // unchanged.
                if (countDiff > 0)
                {
                    float speedUp = countDiff / 10.0f;

                    if (speedUp > 1.0f)
                        nextEatTimer = nextEatTimer / speedUp;
                }
            }

            // The countdown also runs while AnticipateLoop plays, because that loop starts without
            // a state change.
            if (state == PlayerState.Anticipation) {
                nextDistractionTime -= Time.deltaTime;
                if (nextDistractionTime <= 0) {
                    if (shouldDistract) {
                        ChangeState(PlayerState.Farting);
                    }
                    else {
                        ChangeState(PlayerState.ReturnToIdle);
                    }
                }
            }
        }
	}

    public void StartRound () {
        ChangeState(PlayerState.Eating);

    }

    public void ResumeRound () {
        // Returns to the state before the most recent change; after PauseRound, that is the state
        // that was paused.
        ChangeState(lastState);
    }

    public void PauseRound () {
        ChangeState(PlayerState.Paused);
    }

    public void EndRound () {
        // Zeroing the countdown means that if the round is resumed into Anticipation, the
        // distraction resolves on the first frame.
        nextDistractionTime = 0.0f;
        ChangeState(PlayerState.Paused);
    }

    public void IncreaseDifficulty (int amount = 1) {
        difficulty += amount;
    }

    public void ResetDifficulty () {
        difficulty = 0;
    }

    void ChangeState (PlayerState newState) {
        // Re-entering the current state does nothing, so its animation does not restart and
        // lastState keeps its earlier value.
        if (newState == state) {
            return;
        }

        lastState = state;
        state = newState;

        switch (state) {
            case PlayerState.Idle:
                opponentSprite.PlayAnimation(GetAnimationString(PlayerAnimation.IdleLoop), LWFAnimationClipType.Loop);
                nuggetEat.gameObject.SetActive(false);
                break;
            case PlayerState.Eating:
                opponentSprite.PlayAnimation(GetAnimationString(PlayerAnimation.EatLoop), LWFAnimationClipType.Loop);
                nuggetEat.gameObject.SetActive(true);
                break;
            case PlayerState.Anticipation:
                opponentSprite.PlayAnimation(GetAnimationString(PlayerAnimation.Anticipate), LWFAnimationClipType.PlayOnce);
                nuggetEat.gameObject.SetActive(false);
                break;
            // Caught starts no animation, so the sprite keeps playing whatever clip it already
            // had.
            case PlayerState.Caught:
                nuggetEat.gameObject.SetActive(false);
                break;
            case PlayerState.Farting:
                opponentSprite.PlayAnimation(GetAnimationString(PlayerAnimation.Distraction), LWFAnimationClipType.PlayOnce);
                nuggetEat.gameObject.SetActive(false);
                break;
            case PlayerState.LookingAtFront:
                opponentSprite.PlayAnimation(GetAnimationString(PlayerAnimation.PayingAttentionStart), LWFAnimationClipType.PlayOnce);
                nuggetEat.gameObject.SetActive(false);
                break;
            case PlayerState.StopLookingAtFront:
                opponentSprite.PlayAnimation(GetAnimationString(PlayerAnimation.PayingAttentionEnd), LWFAnimationClipType.PlayOnce);
                nuggetEat.gameObject.SetActive(false);
                break;
            // Paused shows the same idle loop as Idle, and Update counts nothing in this state.
            case PlayerState.Paused:
                opponentSprite.PlayAnimation(GetAnimationString(PlayerAnimation.IdleLoop), LWFAnimationClipType.Loop);
                nuggetEat.gameObject.SetActive(false);
                break;
            case PlayerState.ReturnToIdle:
                opponentSprite.PlayAnimation(GetAnimationString(PlayerAnimation.AnticipateToIdle), LWFAnimationClipType.PlayOnce);
                nuggetEat.gameObject.SetActive(false);
                break;
        }
    }

    public void TriggerDistraction (bool fake = false) {
        // A fake distraction still plays Anticipation, but it ends in ReturnToIdle and never makes
        // the teacher turn.
        shouldDistract = !fake;
        nextDistractionTime = nextDistractionBaseTime;
        ChangeState(PlayerState.Anticipation);
    }

    /// <summary>
    /// Receives the clip name each time the sprite finishes a clip. Looped clips report every pass,
    /// but none of the names checked here are played as loops.
    /// </summary>
    void OnAnimationComplete (string animation) {
        if (animation == GetAnimationString(PlayerAnimation.Distraction)) {
            TeacherController.instance.TurnAroundIn(TeacherController.TeacherTurnAroundDelay);
            ChangeState(PlayerState.Eating);
        }
        else if (animation == GetAnimationString(PlayerAnimation.PayingAttentionStart)) {
            // Switches the sprite directly without ChangeState, so the state stays LookingAtFront.
            opponentSprite.PlayAnimation(GetAnimationString(PlayerAnimation.PayingAttentionLoop), LWFAnimationClipType.Loop);
        }
        else if (animation == GetAnimationString(PlayerAnimation.PayingAttentionEnd)) {
            ChangeState(PlayerState.Eating);
        }
        else if (animation == GetAnimationString(PlayerAnimation.Anticipate)) {
            opponentSprite.PlayAnimation(GetAnimationString(PlayerAnimation.AnticipateLoop), LWFAnimationClipType.Loop);
        }
        else if(animation == GetAnimationString(PlayerAnimation.AnticipateToIdle)) {
            ChangeState(PlayerState.Eating);
        }
    }

    /// <summary>
    /// true leads to LookingAtFront and false to StopLookingAtFront, whose clip ends back in
    /// Eating.
    /// </summary>
    void TeacherTurnAroundHandler (bool turned) {
        if (turned) {
            ChangeState(PlayerState.LookingAtFront);
        }
        else {
            ChangeState(PlayerState.StopLookingAtFront);
        }
    }

    string GetAnimationString (PlayerAnimation animation) {
        // Appends a fixed suffix to the enum name. The result must be a key in the sprite's
        // animation table, or PlayAnimation logs an error and plays nothing.
        return animation.ToString() + "_Chris";
    }
}
