using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;
using LWF;

[ExecuteInEditMode]
public class LWFSprite : LWFObject
{
    #region PUBLIC SERIALIZED PROPERTIES

    /* SERIALIZED PROPERTIES */
    [Header ("ASSET DATA")]
    public LWFAsset animationBytesAsset = new LWFAsset();

    /* SERIALIZED PROPERTIES */
    public LWFAsset animationTextureAsset = new LWFAsset();

    /* SERIALIZED PROPERTIES */
    public LWFAsset animationFlagsAsset = new LWFAsset();

    /* SERIALIZED PROPERTIES */
    public LWFAsset trackFlagsAsset = new LWFAsset();

    /* SERIALIZED PROPERTIES */
    public bool useAdditionalColor = false;

    /* SERIALIZED PROPERTIES */
    public bool trackObject = false;    

    [Space(5)]
    [Header("SETTINGS")]

    /* SERIALIZED PROPERTIES */
    public float defaultScale = 1f;

    /* SERIALIZED PROPERTIES */
    public bool playOnStart = true;

    /* SERIALIZED PROPERTIES */
    public bool loopedOnStart = true;

    /* SERIALIZED PROPERTIES */
    public Action<string> animationStartDelegate = null;

    /* SERIALIZED PROPERTIES */
    public Action<string> animationCompleteDelegate = null;

    /* SERIALIZED PROPERTIES */
    public Action<string> animationEventDelegate = null;
    #endregion

    #region LWF ANIMATION INFO

    // Load all the animation clips and store then for reuse ( PRIVATE but all the sprites using the lwf object file will have the same set of animation
    // Hence the "other" sprites can use this too.
    // SO there should be functions that load the animation keys that are within "this" and other sprites who want to get to this dictionary

    /* PROTECTED MEMBERS */
    protected static Dictionary<string , Dictionary<string , LWFAnimationInfo>> allAnimations = new Dictionary<string, Dictionary<string , LWFAnimationInfo>>();

    /* PROTECTED MEMBERS */
    protected static Dictionary<string , Dictionary<int , Vector3>> allTrackedPositions = new Dictionary<string, Dictionary<int , Vector3>>();

    /* PROTECTED MEMBERS */
    protected static Dictionary<string, Dictionary<int, Vector3>> allTrackedRotations = new Dictionary<string, Dictionary<int, Vector3>>();

    /* PROTECTED MEMBERS */
    protected static HashSet<string> allAdditionalColors = new HashSet<string>();

    #endregion

    #region PROPERTIES
    /* IS the animation data loaded ? */
    public bool isLoaded
    {
        get { return lwf != null;   }
    }

    /* Return true if an animation is playing */
    public bool isPlaying
    {
        get { return isLoaded ? lwf.rootMovie.playing : false; }
    }

    /* Return the current frame */
    public int currentFrame
    {
        get { return isLoaded ? lwf.rootMovie.currentFrame : 1; }
    }

    /* Return the current animation that is playing */
    public LWFAnimationClip currentAnimationClip { get; private set; }

    /* Returns playspeed */
    public float PlaySpeed
    {
        get { return playSpeed; }
    }
    #endregion

    #region PROTECTED MEMBERS

    /* Queuing of LWF animations */
    protected Queue<LWFAnimationClip> animationQueue = new Queue<LWFAnimationClip>();

    /* Represents the start frame of current queued animation */
    protected int startFrame = 0;

    /* Represents the end frame of current queued animation */
    protected int endFrame = 0;

    /* Playspeed of the anim */
    protected float playSpeed = 1f;

    #endregion

    #region PRIVATE MEMBERS

    private double time = 0;
    #endregion

    #region UNITY CALLBACKS

    protected virtual void Awake()
    {
        transform.localScale = Vector3.one * defaultScale;

        Initialize();
    }

    protected virtual void Start()
    {
        
    }

    // Update is called once per frame
    public override void Update()
    {
        UpdateAnimation(Time.deltaTime);
    }

    #endregion

    private float loopTimer = 1f;

    public void UpdateAnimation( float delta )
    {
        /*
         * 1. Set the update time to that of the anim playtime
         * 2. Ready the first clip from the queue
         * 3. If done, perform the action specified by the clipInfo  
         */
        if(!callUpdate || lwf == null)
        {
           return;
        }

        if(isPlaying)
        {
            // Scaled by playSpeed, so a speed of 2 advances twice as many frames per real second.
            float deltaTime = delta * playSpeed;
            // Time left until the clip's last frame; for example 10 frames left at a tick of 1/60
            // gives about 0.167 seconds.
            float distanceTillEnds = (endFrame - currentFrame) * lwf.tick;

            // LWF library clamps to 100 frames per update. Hence
            // This function will call UpdateLWF( tick ) causing the anim to move by 1 frame
            // such that it exactly reaches the last frame.
            if(deltaTime > distanceTillEnds )
            {
                UpdateLWF(distanceTillEnds , int.MinValue , int.MinValue , false , false);
            }
            else
            {
                UpdateLWF(deltaTime , int.MinValue , int.MinValue , false , false);
            }
        }

        // A new clip is taken from the queue only once the current one has been cleared by Stop or
        // PlayClips.
        if (currentAnimationClip == null)
        {
            // Low activity :(
            if(animationQueue.Count > 0)
            {
                currentAnimationClip = animationQueue.Dequeue();
            }

            if ( currentAnimationClip != null )
            {
                startFrame = currentAnimationClip.animInfo.startFrame;
                // endFrame is inclusive; startFrame 10 with frameCount 5 gives 10 to 14.
                endFrame = startFrame + currentAnimationClip.animInfo.frameCount - 1;

                // A negative offset counts back from the end; offset -1 starts on endFrame itself,
                // and the clamp keeps larger offsets inside the clip.
                int currentAnimFrame = (currentAnimationClip.offset >= 0) ? startFrame + currentAnimationClip.offset : endFrame + currentAnimationClip.offset + 1;
                currentAnimFrame = Mathf.Clamp(currentAnimFrame, startFrame, endFrame);

                SetAnimationFrame(currentAnimFrame, true);

                if (currentAnimationClip.clipStartDelegate != null)
                    currentAnimationClip.clipStartDelegate();

                if (animationStartDelegate != null)
                    animationStartDelegate(currentAnimationClip.animInfo.animation);
            }
        }

        if(currentAnimationClip != null)
        {
            // Events
            while (currentAnimationClip.eventQueue != null && currentAnimationClip.eventQueue.Count > 0 && currentAnimationClip.eventQueue.Peek().eventStart <= currentFrame)
            {
                LWFEventInfo evInfo = currentAnimationClip.eventQueue.Dequeue();

                if (animationEventDelegate != null)
                    animationEventDelegate(evInfo.eventID);
            }

            /* LOOP Type - Looped clip will run until there is nothing in queue OR until a PAUSE / STOP is called. Does not support ABORT */
            if (currentAnimationClip.clipType == LWFAnimationClipType.Loop)
            {
                // A looping clip finishes each pass at endFrame; it gives way only when something
                // is queued, otherwise it rewinds.
                if(currentFrame >= endFrame)
                {
                    LWFAnimationClip completedClip = currentAnimationClip;

                    // While the clip is looping, if there is a new animation to be played it will move on to the next one
                    if (animationQueue.Count > 0)
                    {
                        // Stop clears the current clip, so the next update dequeues the waiting
                        // clip.
                        Stop();
                    }
                    else
                    {
                        lwf.rootMovie.GotoAndPlay(startFrame);

                        // The events are refilled so they fire again on every pass of the loop.
                        if (currentAnimationClip.animInfo.eventList != null)
                            currentAnimationClip.eventQueue = new Queue<LWFEventInfo>(currentAnimationClip.animInfo.eventList);
                    }

                    // Callbacks
                    if (animationCompleteDelegate != null)
                        animationCompleteDelegate(completedClip.animInfo.animation);
                }
            }
            else if (currentAnimationClip.clipType == LWFAnimationClipType.PlayOnce)
            {
                if(currentFrame >= endFrame )
                {
                    LWFAnimationClip completedClip = currentAnimationClip;

                    // Stop the animation -
                    Stop();

                    // Callbacks
                    if (animationCompleteDelegate != null)
                        animationCompleteDelegate(completedClip.animInfo.animation);
                }
            }
            else if (currentAnimationClip.clipType == LWFAnimationClipType.Stop)
            {
                // A Stop clip ends playback as soon as it is dequeued.
                Stop();
            }
        }
    }

    public virtual void Initialize()
    {
        // Loading is asynchronous, so lwf can still be null when the calls below run; the clip
        // queued here starts once Update finds lwf loaded.
        StartCoroutine("LoadLWF");

        if (playOnStart)
        {
            if (loopedOnStart)
                PlayLoopedClip();
            else
                PlayClipOnce();
        }
        else
        {
            Stop();
        }
    }
    /* Load the LWF from the Assetbundle */
    protected virtual IEnumerator LoadLWF()
    {
        // Holds the loads still pending; each callback removes its own key, and the coroutine
        // waits until the set is empty.
        HashSet<string> loadingAssets = new HashSet<string>();

        /* Check if there's any animation info */
        if ( !string.IsNullOrEmpty(animationFlagsAsset.assetPath) )
        {
            loadingAssets.Add("AnimFlag");
            animationFlagsAsset.LoadAsset<TextAsset>(result =>
            {
                loadingAssets.Remove("AnimFlag");

                if (result != null)
                {
                    LoadAnimationInfo(result);
                }
                else
                {
                    Debug.LogError("Failed to load Animation Flags: " + animationFlagsAsset.assetPath);
                }
            });
        }

        /* Check if the track information is available */
        if (!string.IsNullOrEmpty(trackFlagsAsset.assetPath) )
        {
            loadingAssets.Add("TrackFlag");
            trackFlagsAsset.LoadAsset<TextAsset>(result =>
            {
                loadingAssets.Remove("TrackFlag");

                if (result != null)
                {
                    LoadTrackingInfo(result);
                }
                else
                {
                    Debug.LogError("Failed to load Track Flags: " + trackFlagsAsset.assetPath);
                }
            });
        }

        TextAsset bytesFile = null;
        loadingAssets.Add("Bytes");
        animationBytesAsset.LoadAsset<TextAsset>(result =>
        {
            loadingAssets.Remove("Bytes");
            bytesFile = result;

            if (result == null)
            {
                Debug.LogError("Failed to load Bytes File: " + animationBytesAsset.assetPath);
            }
        });

        Texture2D texture = null;
        loadingAssets.Add("Texture");
        animationTextureAsset.LoadAsset<Texture2D>(result =>
            {
                loadingAssets.Remove("Texture");
                texture = result;

                if (result == null)
                {
                    Debug.LogError("Failed to load Texture File: " + animationTextureAsset.assetPath);
                }
            });

        // Resources loads call back synchronously, but the wait also covers loaders that finish
        // later.
        while(loadingAssets.Count > 0)
        {
            yield return null;
        }

        // The LWF loader asks for data by file name; these closures return the assets already
        // loaded and ignore that name.
        Func<string, byte[]> lwfDataLoader = delegate(string filename)
        {
            return bytesFile.bytes;
        };

        Func<string, Texture2D>textureLoader = delegate(string filename)
        {
                return texture;
        };

        Load(animationBytesAsset.assetPath, animationTextureAsset.assetPath, string.Empty, 0f, 0.00001f, 0, null, null, true, useAdditionalColor, null, null, null, lwfDataLoader, textureLoader, null, "LWF");
        lwf.FitForHeight(1);
    }

    /* Animation information is a collection of animations which are made up of start frame and total frames */
    public static Dictionary<string , LWFAnimationInfo> GetAnimationInfo(string animID)
    {
        if (allAnimations.ContainsKey(animID))
            return allAnimations[animID];

        return null;
    }
    /// <summary>
    /// Parses the animation flag text into a table shared by every sprite with the same id; once an
    /// id is stored, later calls only take its additional color flag and return without parsing again.
    /// </summary>
    public virtual void LoadAnimationInfo(TextAsset data)
    {
        if (data == null)
        {
            Debug.LogError("Error: Failed to load animation flags. <" + GetType().ToString() + ">");
            return;
        }

        string id = GetAnimationID();

        if (allAnimations.ContainsKey(id))
        {
            if (allAdditionalColors.Contains(id))
                useAdditionalColor = true;
            return;
        }

        /* Create a dictionary to hold the animation name and its details */
        allAnimations[id] = new Dictionary<string, LWFAnimationInfo>();

        // Parse the animation Key and eliminate the non-essential parts. Then store them reference the LWFAnimationInfo object
        string text =  data.text;
        string[] animations = text.Split('\n');

        // Animation key - Check Flash Documentation
        string additionalColorTag = "ADDITIONALCOLORS";
        string eventTag = "EVENT";
        char eventIDDelimiter = '|';
        for (int i = 0; i < animations.Length; i++)
        {
            string row = animations[i];

            if (row.Trim() == string.Empty)
                continue;

            // Each row is the name, start frame and frame count; event rows use the name
            // EVENT|animation|eventID, where the start frame is the event frame.
            string[] info = GHTool.ParseRow(row);

            string animName = info[0].Trim();
            int startFrame = Convert.ToInt32(info[1]);
            int frameCount = Convert.ToInt32(info[2]);
            
            if (animName == additionalColorTag)
            {
                // This row only sets the flag; it does not become an animation.
                useAdditionalColor = true;                            
                allAdditionalColors.Add(id);
            }
            else
            {
                LWFEventInfo eventInfo = null;

                if (animName.StartsWith(eventTag))
                {
                    // Re-use some variables
                    string[] parts = animName.Split(eventIDDelimiter);
                    animName = parts[1];

                    eventInfo = new LWFEventInfo(parts[2] , startFrame);
                }

                // An event row can come before its animation's own row, so the entry is created
                // for whichever arrives first.
                if (!allAnimations[id].ContainsKey(animName))
                {
                    allAnimations[id][animName] = new LWFAnimationInfo();
                }

                LWFAnimationInfo animInfo = allAnimations[id][animName];

                if ( eventInfo != null )
                {
                    if (animInfo.eventList == null)
                        animInfo.eventList = new List<LWFEventInfo>();

                    animInfo.eventList.Add(eventInfo);
                }
                else
                {
                    animInfo.startFrame = startFrame;
                    animInfo.frameCount = frameCount;
                    animInfo.animation = animName;
                }
            }
        }

        // Since events are not parsed in order
        foreach (string key in allAnimations[id].Keys )
        {
            if (allAnimations[id][key].eventList != null)
            {
                allAnimations[id][key].eventList = allAnimations[id][key].eventList.OrderBy(o => o.eventStart).ToList();
            }
        }
    }

    /// <summary>
    /// Parses rows of frame, x, y and z rotation into tables shared by track id; the rotation is
    /// stored in degrees, so 1.5708 becomes about 90.
    /// </summary>
    public void LoadTrackingInfo(TextAsset data)
    {
        if (data == null)
        {
            Debug.LogError("Error: Failed to load track flags. <" + GetType().ToString() + ">");
            return;
        }

        string id = GetTrackID();

        // The first sprite to load an id fills its tables; later sprites reuse them.
        if (allTrackedPositions.ContainsKey(id) || allTrackedRotations.ContainsKey(id))
            return;

        allTrackedPositions[id] = new Dictionary<int, Vector3>();
        allTrackedRotations[id] = new Dictionary<int, Vector3>();

        string text = data.text;
        string[] tracks = text.Split('\n');

        // Animation key - Check Flash Documentation
        for (int i = 0; i < tracks.Length; i++)
        {
            string row = tracks[i];

            if (row.Trim() == string.Empty)
                continue;

            string[] info = GHTool.ParseRow(row);

            int frame = Convert.ToInt32(info[0]);
            float posX = (float)Convert.ToDouble(info[1]);
            float posY = (float)Convert.ToDouble(info[2]);
            float rotZ = (float)Convert.ToDouble(info[3]);

            allTrackedPositions[id][frame] = new Vector3(posX, posY, 0);
            allTrackedRotations[id][frame] = Vector3.forward * rotZ * Mathf.Rad2Deg;

        }
    }

    #region NON SERIALIZE METHODS

    // -- Playing of LWF Animation Clips has two version, one is w.r.t animation without any loop, and one w.r.t looped animation
    // -- Does the anim loop or does it not. If it does loop then it will animate between framestart adn frame countinfinitely
    // -- This could be used for stuff like blinking anims and the like. For general purpose one time animations there will be a PLayClip() function

    /* Play a particular animation, once */
    public virtual void PlayClipOnce( int offset = 0 , Action onAnimStart = null , Action onAnimEnd = null)
    {
        // Before loading, totalFrames is unknown and the clip gets zero frames.
        int frameCount = lwf != null ? lwf.rootMovie.totalFrames : 0;
        PlayClipOnce(1 , frameCount , offset , onAnimStart , onAnimEnd);
    }

    /* Wait till the current LWF anim ends and then start playing from start frame to frame count and then sets the playhead back to offsetFrame s.t end[framestart + frameCount] < offsetFrame < start[framestart]
     * offset can be negative too s.t end[framestart + frameCount] > offsetFrame > start[framestart]
     * Suppord call backs eventonAnimStart and eventonAnimEnd delegates */
    public virtual void PlayClipOnce( int startFrame , int clipLength , int offset = 0 , Action onAnimStart = null , Action onAnimEnd = null )
    {
        PlayClipOnce(new LWFAnimationInfo(startFrame, clipLength), offset, onAnimStart, onAnimEnd);
    }

    public virtual void PlayClipOnce( LWFAnimationInfo animInfo , int offset = 0 , Action onAnimStart = null , Action onAnimEnd = null)
    {
        LWFAnimationClip animClip = new LWFAnimationClip(animInfo, LWFAnimationClipType.PlayOnce, offset, onAnimStart, onAnimEnd);
        PlayClip(animClip);
    }

    /* Play a looped clip */
    public virtual void PlayLoopedClip(int offset = 0, Action onAnimStart = null, Action onAnimEnd = null)
    {
        int frameCount = lwf != null ? lwf.rootMovie.totalFrames : 0;
        PlayLoopedClip(1, frameCount , offset , onAnimStart, onAnimEnd);
    }

    /* Play a look clip back to back s.t. last frame decides the end of that clip and first frame starts the new clip
     * Supports eventonAnimStart and eventonAnimEnd for extra callback information */
    public virtual void PlayLoopedClip(int startFrame, int clipLength ,int offset = 0, Action onAnimStart = null, Action onAnimEnd = null)
    {
        PlayLoopedClip(new LWFAnimationInfo(startFrame, clipLength), offset, onAnimStart, onAnimEnd);
    }

    /* Update the method to use Animation Info to get the animation */
    public virtual void PlayLoopedClip(LWFAnimationInfo animInfo, int offset = 0, Action onAnimStart = null, Action onAnimEnd = null)
    {
        LWFAnimationClip animClip = new LWFAnimationClip(animInfo, LWFAnimationClipType.Loop, offset, onAnimStart, onAnimEnd);
        PlayClip(animClip);
    }

    /* Play a single animation clip */
    public virtual void PlayClip(LWFAnimationClip animClip)
    {
        PlayClips(animClip);
    }

    /* Play animation clips in a continous way */
    public virtual void PlayClips(params LWFAnimationClip[] animations)
    {
        // Playing replaces everything: the queue is emptied and the current clip is dropped
        // without calling its end callback.
        ClearQueue();
        currentAnimationClip = null;

        QueueClips(animations);
        // Runs an update right away so the first clip is dequeued without waiting a frame.
        Update();

    }

    public virtual void QueueClip(LWFAnimationClip animClip)
    {
        animationQueue.Enqueue(animClip);
    }

    /* Queue a set of animation */
    public virtual void QueueClips(params LWFAnimationClip[] animations)
    {
        for (int i = 0; i < animations.Length; i++)
        {
            QueueClip(animations[i]);
        }
    }

    public virtual void PlayAnimation(string anim , LWFAnimationClipType animType , int offset = 0 , Action onAnimStart = null , Action onAnimEnd = null)
    {
        LWFAnimationInfo animInfo = GetLWFAnimationInfo(anim);

        if (animInfo != null)
        {
            // The event list is passed so the clip gets its own queue of the animation's events.
            LWFAnimationClip animClip = new LWFAnimationClip(animInfo, animType, offset, onAnimStart, onAnimEnd, animInfo.eventList);
            PlayClip(animClip);
        }
    }

    public virtual void QueueAnimation(string anim, LWFAnimationClipType animType, int offset = 0, Action onAnimStart = null, Action onAnimEnd = null)
    {
        LWFAnimationInfo animInfo = GetLWFAnimationInfo(anim);

        if (animInfo != null)
        {
            LWFAnimationClip animClip = new LWFAnimationClip( animInfo , animType, offset, onAnimStart, onAnimEnd , animInfo.eventList);
            QueueClip(animClip);
        }
    }

    public virtual LWFAnimationInfo GetLWFAnimationInfo(string anim)
    {
        LWFAnimationInfo animInfo = null;

        string id = GetAnimationID();
        if (allAnimations.ContainsKey(id))
        {
            allAnimations[id].TryGetValue(anim, out animInfo);
        }

        if (animInfo == null)
        {
            Debug.LogError("<" + anim + "> animation info does not exist");
        }

        return animInfo;
    }

    /// <summary>
    /// Sprites with no flag asset share one table per concrete type name.
    /// </summary>
    public virtual string GetAnimationID()
    {
        if (animationFlagsAsset.assetPath.Length > 0)
        {
            return animationFlagsAsset.assetPath;
        }
        else
        {
            return GetType().ToString();
        }
    }

    public virtual string GetTrackID()
    {
        if (trackFlagsAsset.assetPath.Length > 0)
        {
            return trackFlagsAsset.assetPath;
        }
        else
        {
            return GetType().ToString();
        }
    }

    // Set the speed of the animation - Affects only the next animation
    public virtual void SetAnimationSpeed( float speed = 1.0f)
    {
        playSpeed = speed;
    }

    public virtual void SetAnimationFrame(int frame , bool play )
    {
        if (lwf != null)
        {
            if (play)
            {
                lwf.rootMovie.GotoAndPlay(frame);
            }
            else
            {
                lwf.rootMovie.GotoAndStop(frame);
            }

            // A zero-time update applies the new frame at once.
            UpdateLWF(0f , int.MinValue , int.MinValue , false , false);
        }
    }

    public virtual void Play()
    {
        if (lwf != null)
            lwf.rootMovie.Play();
    }

    public override void Pause()
    {
        if (lwf != null)
            lwf.rootMovie.Stop();
    }

    /// <summary>
    /// Clears the current clip and then calls its end callback, so a callback that queues or plays
    /// a new clip finds the slot empty.
    /// </summary>
    public virtual void Stop()
    {
        if (lwf != null)
            lwf.rootMovie.Stop();

        LWFAnimationClip completedClip = currentAnimationClip;
        currentAnimationClip = null;

        if (completedClip != null && completedClip.clipEndDelegate != null)
            completedClip.clipEndDelegate();        
    }

    public virtual void ClearQueue()
    {
        // Clear out the current animation queue
        animationQueue.Clear();

    }

    public void Unload()
    {
        lwfDestroyCallbacks.Clear();
        // Both lists are replaced with new ones, so any callbacks still registered are dropped.
        lwfLoadCallbacks = new List<Action<LWFObject>>();
        lwfDestroyCallbacks = new List<Action<LWFObject>>();
        LWF.UnityRenderer.ResourceCache.SharedInstance().UnloadLWFData(animationBytesAsset.assetPath);
        lwf = null;
    }

    public Vector3 GetTrackedItemPosition ()
    {
        // The tables must already be loaded for this track id, since the lookup reads the entry
        // directly; a frame with no entry returns zero.
        if (trackObject)
        {
            Vector3 pos;
            allTrackedPositions[GetTrackID()].TryGetValue(currentFrame, out pos);
            return pos;
        }
        else
            return Vector3.zero;
    }

    public Vector3 GetTrackeItemRotation ()
    {
        if (trackObject)
        {
            Vector3 rot;
            allTrackedRotations[GetTrackID()].TryGetValue(currentFrame, out rot);
            return rot;
        }
        else
            return Vector3.zero;
    }

    #endregion
}

/* T - Enum/String type 
 *
 *
 * Usage: When you have multiple animation a LWF object can play, then this class is meant to help identify
 * The Animation using string or Enum.
 * 
 * Write a class inheritating this LWFSprite<> class and have the the names of the animation as an Enum or String
****/

public class LWFSprite<T> : LWFSprite where T : IConvertible, IFormattable, IComparable
{
    /* properties */
    public T defaultAnimation;

    /* Callbacks */
    public Action<T> animationStartDelegate = null;

    public Action<T> animationCompleteDelegate = null;

    public Action<T> animationEventDelegate = null;

    /* properties */
    public T currentAnimation
    {
        get { return currentAnimationClip != null ? GHTool.GetEnum<T>(currentAnimationClip.animInfo.animation) : default(T) ; }
    }

    public virtual LWFAnimationInfo GetLWFAnimationInfo(T anim)
    {
        return GetLWFAnimationInfo(GHTool.GetEnumString(anim));
    }

    #region METHODS

    /****** Generic Class Functionality ******/
    public override void Initialize()
    {
        base.Initialize();

        // -- Create a generic callback to pass to the type deleagte of a child class
        // Eg: animationStartDelegate - then a class inheriting from this would pass it to a variable of its type say "animationComplete_Delegate_Type"
        // In order to receive the callback in its own format
        base.animationStartDelegate += delegate( string anim )
        {
            if (animationStartDelegate != null)
                animationStartDelegate(GHTool.GetEnum<T>(anim));
        };

        base.animationCompleteDelegate += delegate (string anim)
        {
            if (animationCompleteDelegate != null)
                animationCompleteDelegate(GHTool.GetEnum<T>(anim));
        };

        base.animationEventDelegate += delegate(string anim)
        {
            if (animationEventDelegate != null)
                animationEventDelegate(GHTool.GetEnum<T>(anim));
        };

        // The base Initialize has already queued a clip of the whole timeline; this call replaces
        // it with the default animation.
        if (playOnStart)
        {
            if (loopedOnStart)
                PlayAnimation(defaultAnimation, LWFAnimationClipType.Loop);
            else
                PlayAnimation(defaultAnimation, LWFAnimationClipType.PlayOnce);
        }
    }

    public bool AnimationInfoExists (T anim)
    {
        string animID = GetAnimationID();
        string animStr = GHTool.GetEnumString(anim);
        return allAnimations.ContainsKey(animID) && allAnimations[animID].ContainsKey(animStr);
    }

    public virtual void PlayAnimation(T anim, LWFAnimationClipType animType, int offset = 0 , Action onAnimStart = null , Action onAnimEnd = null )
    {
        PlayAnimation(GHTool.GetEnumString(anim), animType, offset, onAnimStart, onAnimEnd);
    }

    public virtual void QueueAnimation(T anim, LWFAnimationClipType animType, int offset = 0, Action onAnimStart = null, Action onAnimEnd = null)
    {
        QueueAnimation(GHTool.GetEnumString(anim), animType, offset, onAnimStart, onAnimEnd);
    } 

    public virtual void SetDefaultAnimation(T anim)
    {
        defaultAnimation = anim;
    }
    #endregion
}
