/*
 * Holds a player index, slot index, image and description text set in the inspector; Start, Update
 * and Init have empty bodies, so it does nothing at runtime.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PauseEquipSlot_CS : MonoBehaviour
{
    [SerializeField] private int playerIdx = 0;
    private Player_CS player;
    [SerializeField] private int idx = 0;
    [SerializeField] private Image fg = default;
    [SerializeField] private Text description = default;

    void Start()
    {
    }

    void Update()
    {
        
    }

    public void Init()
    {

    }
}
