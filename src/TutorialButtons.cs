/*
 * Serializable named tutorial entry with an instruction object plus separate joypad and keyboard
 * objects.
 */
using UnityEngine;

[System.Serializable]
public struct TutorialButtons
{
    public string name;
    public GameObject instruction;
    public GameObject joypad, keyboard;
}
