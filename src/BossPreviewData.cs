/*
 * Serializable preview entry tying a preview slot to a boss prefab, description text and name
 * sprite.
 */
using UnityEngine;

[System.Serializable]
public struct BossPreviewData {
    public BossPreview_GO_CS slot;
    public Boss_CS prefab;
    public string description;
    public Sprite nameSprite;
}
