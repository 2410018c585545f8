/*
 * Holds one equipped chip's type, level and four stat points, set through `setChip`. A type-1 chip
 * heals its player every frame. Each effect getter returns a fraction only for its own type and
 * returns 0 otherwise, and the stat modifiers give 4% per point.
 */
using UnityEngine;

public class Chip_CS : MonoBehaviour
{

    private int type;
    private int level;
    private int healt;
    private int attack;
    private int speed;
    private int attackSpeed;

    private float healtPerMinute = 0.02f;//  per minute

    private Player_CS player;

    // Use this for initialization
    void Start ()
    {
    }

    void Update()
    {
        //heal
        if (type == 1 && player != null)
        {
            // Example: level 5 gives 0.02 × 5 = 0.1 per minute, spread over 60 seconds and scaled
            // by frame time. With no player set, nothing heals.
            player.Heal(healtPerMinute * level / 60f * Time.deltaTime);
        }
    }

    public void setChip(int tp, int lv, int hp, int att, int sp, int aS, Player_CS pl)
    {
        type = tp;
        level = lv;
        healt = hp;
        attack = att;
        speed = sp;
        attackSpeed = aS;

        player = pl;
    }

    public float getStartShield() 
    {
        if (type == 2)
        {
            // Example: level 4 gives 0.12.
            return 0.03f * level;
        }
        return 0f;
    }

    public float getDodge() 
    {
        if (type == 3)
        {
            return 0.01f * level;
        }
        return 0f;
    }

    public float getDoubleShotChance() 
    {
        if (type == 4)
        {
            return 0.01f * level;
        }
        return 0f;
    }

    public float getMissileChance() 
    {
        if (type == 5)
        {
            return 0.01f * level;
        }
        return 0f;
    }

    public float getRearChance() 
    {
        if (type == 6)
        {
            return 0.02f * level;
        }
        return 0f;
    }

    public float GetHpModifier()
    {
        // Each stat point is worth 0.04, so 3 points give 0.12. The other three modifiers work the
        // same way.
        return 0.04f * healt;
    }

    public float GetAttackModifier()
    {
        return 0.04f * attack;
    }

    public float GetSpeedModifier()
    {
        return 0.04f * speed;
    }

    public float GetAttackSpeedModifier()
    {
        return 0.04f * attackSpeed;
    }

    public int GetTotLevel()
    {
        // The sum of the level and the four stat points.
        int tot = 0;
        tot += level;
        tot += healt;
        tot += attack;
        tot += speed;
        tot += attackSpeed;
        return tot;
    }
}
