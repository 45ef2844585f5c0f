/*
 * Describes one animation clip as a frame range with a name and an event list.
 */
using System.Collections.Generic;

public class LWFAnimationInfo
{
    public int startFrame;
    public int frameCount;
    public string animation;
    public List<LWFEventInfo> eventList;

    public LWFAnimationInfo()
    {
    }

    public LWFAnimationInfo(int startFrame, int frameCount, string anim = "")
    {
        this.startFrame = startFrame;
        this.frameCount = frameCount;
        this.animation = anim;
    }

    public int endFrame
    {
        // The end frame is inclusive, so a start of 10 with a count of 5 gives frames 10 through
        // 14.
        get { return startFrame + frameCount - 1; }
    }
}
