/*
 * Checks how LWFSprite plays named clips that come from flags files under Assets/Resources/Test,
 * using blank animation data and a blank texture. Each test builds a sprite with Sprite<T>,
 * advances it in fixed 1/30 s frames, and checks the current frame, the clip and the order of
 * events and callbacks. The sprites share clip tables loaded per flags file, and Dispose unloads
 * the scene after each test.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// None is the enum's default value; it has no clip, and currentAnimation returns to it when a play
/// once clip ends.
/// </summary>
public enum Move { None, Walk, Jump }

/// <summary>
/// The Move values are played as clips of the same name.
/// </summary>
public class MoveSprite : LWFSprite<Move> { }

// Clips.txt: Walk is frames 5-9 with events step1 at 6 and step2 at 8; Jump is frames 10-12.
public class LWFSpriteTests : IDisposable
{
    const float Tick = 1f / 30f;

    readonly List<string> heard = new List<string>();

    public void Dispose() { Engine.UnloadScene(); }

    /// <summary>
    /// setUp runs before the single frame, so the settings it changes are in place when that frame
    /// runs; the sprite is returned after one 1/30 s frame.
    /// </summary>
    static T Sprite<T>(string flags, Action<T> setUp = null) where T : LWFSprite, new()
    {
        T sprite = new GameObject("Sprite").AddComponent<T>();
        sprite.animationBytesAsset.assetPath = "Assets/Resources/LWF/BlankData.bytes";
        sprite.animationTextureAsset.assetPath = "Assets/Resources/LWF/BlankTexture.png";
        sprite.animationFlagsAsset.assetPath = "Assets/Resources/Test/" + flags + ".txt";
        if (setUp != null)
            setUp(sprite);
        Engine.RunFrame(Tick);
        return sprite;
    }

    LWFSprite Listened()
    {
        LWFSprite sprite = Sprite<LWFSprite>("Clips");
        // Completions are recorded as "done " plus the clip name, and events by their id, all in
        // one list in order.
        sprite.animationCompleteDelegate += name => heard.Add("done " + name);
        sprite.animationEventDelegate += id => heard.Add(id);
        return sprite;
    }

    static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
            Engine.RunFrame(Tick);
    }

    static string Clip(LWFSprite sprite)
    {
        return sprite.currentAnimationClip == null ? null : sprite.currentAnimationClip.animInfo.animation;
    }

    [Fact]
    public void TheFlagsFileGivesAClipTableSharedBySpritesOfTheSameFile()
    {
        LWFSprite first = Sprite<LWFSprite>("Table");
        LWFSprite second = Sprite<LWFSprite>("Table");
        Dictionary<string, LWFAnimationInfo> table = LWFSprite.GetAnimationInfo("Assets/Resources/Test/Table.txt");
        Assert.Equal(new[] { "Spin" }, table.Keys);
        LWFAnimationInfo spin = table["Spin"];
        Assert.Equal(2, spin.startFrame);
        Assert.Equal(5, spin.endFrame);
        Assert.Equal("turn", Assert.Single(spin.eventList).eventID);
        Assert.Equal(3, spin.eventList[0].eventStart);
        Assert.True(first.useAdditionalColor);
        Assert.True(second.useAdditionalColor);
        // The second sprite gets the very same info object, so the table is shared, not parsed
        // again for each sprite.
        Assert.Same(spin, second.GetLWFAnimationInfo("Spin"));

        first.PlayAnimation("Spin", LWFAnimationClipType.Loop);
        // An unknown clip name only logs a message; the current clip keeps playing.
        string log = Log.Of(() => first.PlayAnimation("Fly", LWFAnimationClipType.Loop));
        Assert.Contains("<Fly> animation info does not exist", log);
        Assert.Equal("Spin", Clip(first));
    }

    [Fact]
    public void ALoopedClipRewindsWithItsEventsAndAOnceClipStopsAndMayChainTheNext()
    {
        LWFSprite sprite = Listened();
        sprite.PlayAnimation("Walk", LWFAnimationClipType.Loop);
        Assert.Equal(5, sprite.currentFrame);
        // Starting on frame 5, ticks reach 6, 7, 8 and 9, and the fifth tick completes the pass
        // and lands on 6 again, so step1 fires a second time after "done Walk".
        Frames(5);
        Assert.Equal(new[] { "step1", "step2", "done Walk", "step1" }, heard);
        Assert.Equal(6, sprite.currentFrame);

        heard.Clear();
        sprite.animationCompleteDelegate += name =>
        {
            if (name == "Jump")
                sprite.PlayAnimation("Walk", LWFAnimationClipType.Loop);
        };
        // Jump plays frames 10 to 12, and it completes on the second tick, when frame 12 is
        // reached; the handler then restarts Walk on its first frame.
        sprite.PlayAnimation("Jump", LWFAnimationClipType.PlayOnce);
        Assert.Equal(10, sprite.currentFrame);
        Frames(2);
        Assert.Equal(new[] { "done Jump" }, heard);
        Assert.Equal("Walk", Clip(sprite));
        Assert.Equal(5, sprite.currentFrame);
    }

    [Fact]
    public void AQueuedClipFollowsAOnceClipAndTakesOverALoopAtTheEndOfItsPass()
    {
        LWFSprite sprite = Listened();
        sprite.PlayAnimation("Jump", LWFAnimationClipType.PlayOnce);
        sprite.QueueAnimation("Walk", LWFAnimationClipType.Loop);
        Frames(2);
        // A queued clip does not start on the tick the play once clip ends; that tick leaves no
        // clip and nothing playing.
        Assert.Null(sprite.currentAnimationClip);
        Assert.False(sprite.isPlaying);
        Frames(1);
        Assert.Equal("Walk", Clip(sprite));
        Assert.Equal(5, sprite.currentFrame);

        int ended = 0;
        // Offset -2 starts Walk on frame 8, and the end callback counts the pass ending.
        sprite.PlayAnimation("Walk", LWFAnimationClipType.Loop, -2, null, () => ended++);
        sprite.QueueClips(new LWFAnimationClip(sprite.GetLWFAnimationInfo("Jump"), LWFAnimationClipType.PlayOnce));
        Frames(1);
        // Once a clip is queued, the loop gives way when its pass ends instead of rewinding, and
        // the queued clip starts on the following tick.
        Assert.Equal(1, ended);
        Assert.Null(sprite.currentAnimationClip);
        Frames(1);
        Assert.Equal("Jump", Clip(sprite));
        Assert.Equal(10, sprite.currentFrame);
    }

    [Fact]
    public void OffsetsStartInsideTheClipCountingBackFromTheEndWhenNegative()
    {
        LWFSprite sprite = Sprite<LWFSprite>("Clips");
        // Walk spans frames 5 to 9: 2 gives 5 + 2 = 7, -1 and -2 count back from 9, and out of
        // range offsets such as 10 and -10 clamp to the last and first frames.
        int[][] offsetAndFrame = { new[] { 2, 7 }, new[] { -1, 9 }, new[] { -2, 8 }, new[] { 10, 9 }, new[] { -10, 5 } };
        foreach (int[] pair in offsetAndFrame)
        {
            sprite.PlayAnimation("Walk", LWFAnimationClipType.Stop, pair[0]);
            Assert.Equal(pair[1], sprite.currentFrame);
            Assert.False(sprite.isPlaying);
        }
    }

    [Fact]
    public void SpeedMovesMoreFramesAFrameButStopsOnTheClipsLastFrame()
    {
        LWFSprite sprite = Listened();
        sprite.SetAnimationSpeed(2);
        // Offset 1 starts on frame 6; at speed 2 the next tick goes to 8, and the one after would
        // go to 10 but stops on the last frame, 9, still firing both events before the completion.
        sprite.PlayAnimation("Walk", LWFAnimationClipType.PlayOnce, 1);
        Frames(1);
        Assert.Equal(8, sprite.currentFrame);
        Frames(1);
        Assert.Equal(9, sprite.currentFrame);
        Assert.Equal(new[] { "step1", "step2", "done Walk" }, heard);
    }

    [Fact]
    public void FrameRangeClipsCallTheirStartAndEndCallbacks()
    {
        LWFSprite sprite = Sprite<LWFSprite>("Clips");
        List<string> calls = new List<string>();
        // The start callback runs as play begins on frame 20; the three frame clip completes after
        // two ticks.
        sprite.PlayClipOnce(20, 3, 0, () => calls.Add("start once"), () => calls.Add("end once"));
        Assert.Equal(20, sprite.currentFrame);
        Frames(2);
        Assert.Equal(new[] { "start once", "end once" }, calls);

        calls.Clear();
        sprite.PlayLoopedClip(20, 3, 0, () => calls.Add("start loop"), () => calls.Add("end loop"));
        // A looped three frame clip lands on 21 after three ticks, wrapping the same way as Walk,
        // and never calls its end callback by itself.
        Frames(3);
        Assert.Equal(21, sprite.currentFrame);
        Assert.Equal(new[] { "start loop" }, calls);
        sprite.Stop();
        // Stop calls the loop's end callback and clears the clip.
        Assert.Equal(new[] { "start loop", "end loop" }, calls);
        Assert.False(sprite.isPlaying);
        Assert.Null(sprite.currentAnimationClip);
    }

    [Fact]
    public void PauseHoldsTheFramePlayGoesOnAndUnloadDropsTheAnimation()
    {
        LWFSprite sprite = Sprite<LWFSprite>("Clips");
        sprite.PlayAnimation("Walk", LWFAnimationClipType.Loop);
        sprite.Pause();
        Frames(2);
        Assert.Equal(5, sprite.currentFrame);
        sprite.Play();
        Frames(2);
        Assert.Equal(7, sprite.currentFrame);
        // With false, the frame is set to 6 and stays there through the next tick instead of
        // advancing.
        sprite.SetAnimationFrame(6, false);
        Frames(1);
        Assert.Equal(6, sprite.currentFrame);

        sprite.Unload();
        Assert.False(sprite.isLoaded);
        Frames(1);
        // After unloading, the frame reads 1 once a tick has run.
        Assert.Equal(1, sprite.currentFrame);
    }

    [Fact]
    public void AnEnumSpritePlaysItsValuesAndCallsBackWithThem()
    {
        // The default set in setUp is the clip playing after the first frame.
        MoveSprite sprite = Sprite<MoveSprite>("Clips", s => s.defaultAnimation = Move.Walk);
        Assert.Equal(Move.Walk, sprite.currentAnimation);
        List<Move> done = new List<Move>();
        sprite.animationCompleteDelegate += done.Add;
        sprite.PlayAnimation(Move.Jump, LWFAnimationClipType.PlayOnce);
        Assert.Equal(Move.Jump, sprite.currentAnimation);
        Frames(2);
        Assert.Equal(new[] { Move.Jump }, done);
        // When a play once clip ends, the callback receives its value and currentAnimation goes
        // back to None.
        Assert.Equal(Move.None, sprite.currentAnimation);
        Assert.True(sprite.AnimationInfoExists(Move.Jump));
        Assert.False(sprite.AnimationInfoExists(Move.None));
    }

    [Fact]
    public void TrackingGivesTheCurrentFramesPositionAndRotationInDegrees()
    {
        LWFSprite sprite = Sprite<LWFSprite>("Clips", s =>
        {
            s.trackFlagsAsset.assetPath = "Assets/Resources/Test/Track.txt";
            s.trackObject = true;
        });
        sprite.PlayAnimation("Walk", LWFAnimationClipType.Loop);
        // Before any tick, the tracked position is zero.
        Assert.Equal(Vector3.zero, sprite.GetTrackedItemPosition());
        Frames(1);
        Assert.Equal(new Vector3(1.5f, -2, 0), sprite.GetTrackedItemPosition());
        // After one tick, the tracked item's rotation is reported in degrees, matched to two
        // decimal places.
        Assert.Equal(90, sprite.GetTrackeItemRotation().z, 2);
        sprite.trackObject = false;
        // With tracking turned off, both the position and the rotation read as zero.
        Assert.Equal(Vector3.zero, sprite.GetTrackedItemPosition());
        Assert.Equal(Vector3.zero, sprite.GetTrackeItemRotation());
    }
}
