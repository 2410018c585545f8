/*
 * Serializable named group of boss sprites (small, trail, big, name) plus an array of audio clips.
 */
using UnityEngine;

[System.Serializable]
public struct BossPresentationSpritesAndSounds
{
    public string name;
    public Sprite smallBoss, trailBoss, bigBoss, bossName;
    public AudioClip[] sounds;
}
