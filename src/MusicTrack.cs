/*
 * Serializable set of four audio clips: main theme, final loop, boss intro and boss track.
 */
using UnityEngine;

[System.Serializable]
public struct MusicTrack
{
    public AudioClip mainTheme;
    public AudioClip finalLoop;
    public AudioClip _bossTrackIntro;
    public AudioClip bossTrack;
}
