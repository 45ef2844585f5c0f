/*
 * Describes one playback request for a sprite's clip queue: a frame range, whether to loop, play
 * once or stop, a start offset, optional start and end callbacks, and frame events handled in
 * order.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class LWFAnimationClip
{
    public LWFAnimationInfo animInfo;

    public LWFAnimationClipType clipType;

    /// <summary>
    /// Zero or more counts from the first frame, and a negative value counts back from the end, so
    /// -1 starts on the last frame.
    /// </summary>
    public int offset = 0;

    public Action clipStartDelegate = null;

    public Action clipEndDelegate = null;

    // Events
    public Queue<LWFEventInfo> eventQueue = null;

    public LWFAnimationClip(LWFAnimationInfo animInfo , LWFAnimationClipType clipType , int offset = 0 , Action onClipStart = null , Action onClipEnd = null , List<LWFEventInfo> events = null)
    {
        this.animInfo = animInfo;
        this.clipType = clipType;
        this.offset = offset;

        // The list is copied into a new queue, so dequeuing events leaves the source list
        // unchanged.
        if ( events != null )
            eventQueue = new Queue<LWFEventInfo>(events);

        // Combining null with null gives null, so each delegate stays null unless a callback is
        // passed.
        clipStartDelegate += onClipStart;
        clipEndDelegate += onClipEnd;
    }

}
