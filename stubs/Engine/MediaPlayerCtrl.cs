// Stand-in for the MediaPlayerCtrl video plugin (a native player drawing into a texture): nothing is
// decoded or drawn. Load logs the path and is ready a frame later; playing runs for VideoLength
// seconds of game time with the seek position in ms, then the state is END and OnEnd fires.
using System;
using UnityEngine;

public class MediaPlayerCtrl : MonoBehaviour
{
    public enum MEDIAPLAYER_STATE { NOT_READY, READY, END, PLAYING, PAUSED, STOPPED, ERROR }

    /// <summary>The codes of Android's MediaPlayer.</summary>
    public enum MEDIAPLAYER_ERROR
    {
        MEDIA_ERROR_NOT_VALID_FOR_PROGRESSIVE_PLAYBACK = 200,
        MEDIA_ERROR_SERVER_DIED = 100,
        MEDIA_ERROR_UNKNOWN = 1,
        MEDIA_ERROR_IO = -1004,
        MEDIA_ERROR_MALFORMED = -1007,
        MEDIA_ERROR_TIMED_OUT = -110,
        MEDIA_ERROR_UNSUPPORTED = -1010,
    }

    /// <summary>Game-time length of every video, in seconds (the start and tests may change it).</summary>
    public static float VideoLength = 5f;

    public bool m_bAutoPlay = true;
    public GameObject[] m_TargetMaterial { get; set; }
    public Action OnReady, OnVideoFirstFrameReady, OnEnd;
    public Action<MEDIAPLAYER_ERROR, MEDIAPLAYER_ERROR> OnVideoError;

    MEDIAPLAYER_STATE state = MEDIAPLAYER_STATE.NOT_READY;
    bool loaded, firstFrameShown;
    int loadFrame;
    float position;

    public void Load(string strFileName)
    {
        Debug.Log("MediaPlayerCtrl Load " + strFileName);
        state = MEDIAPLAYER_STATE.NOT_READY;
        loaded = true;
        firstFrameShown = false;
        loadFrame = Time.frameCount;
        position = 0;
    }

    public void UnLoad()
    {
        loaded = false;
        state = MEDIAPLAYER_STATE.NOT_READY;
        position = 0;
    }

    public void Play()
    {
        if (state != MEDIAPLAYER_STATE.READY && state != MEDIAPLAYER_STATE.PAUSED && state != MEDIAPLAYER_STATE.STOPPED) return;
        state = MEDIAPLAYER_STATE.PLAYING;
        if (!firstFrameShown)
        {
            firstFrameShown = true;
            if (OnVideoFirstFrameReady != null) OnVideoFirstFrameReady();
        }
    }

    public void Pause()
    {
        if (state == MEDIAPLAYER_STATE.PLAYING) state = MEDIAPLAYER_STATE.PAUSED;
    }

    public void Stop()
    {
        if (state == MEDIAPLAYER_STATE.NOT_READY) return;
        state = MEDIAPLAYER_STATE.STOPPED;
        position = 0;
    }

    public MEDIAPLAYER_STATE GetCurrentState() { return state; }
    public int GetDuration() { return (int)(VideoLength * 1000); }
    public int GetSeekPosition() { return (int)position; }
    public void SetSeekPosition(int iSeek) { position = Math.Max(0, Math.Min(iSeek, GetDuration())); }
    public void SetSeekBarValue(float fValue) { SetSeekPosition((int)(fValue * GetDuration())); }

    void Update()
    {
        if (loaded && state == MEDIAPLAYER_STATE.NOT_READY && Time.frameCount > loadFrame)
        {
            state = MEDIAPLAYER_STATE.READY;
            if (OnReady != null) OnReady();
            if (m_bAutoPlay) Play();
        }
        else if (state == MEDIAPLAYER_STATE.PLAYING)
        {
            position += Time.deltaTime * 1000;
            if (position < GetDuration()) return;
            position = GetDuration();
            state = MEDIAPLAYER_STATE.END;
            if (OnEnd != null) OnEnd();
        }
    }
}
