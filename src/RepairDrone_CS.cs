/*
 * Floats near a player and heals them in pulses. Start looks up the player by the index from
 * SetPlayer, so SetPlayer must come first, and it picks a new random offset every 4.4 s for Update
 * to ease toward. While the player is alive, Update heals during one second of every seven, plays
 * a sound at the start of each pulse and aims particles at the player.
 */
using UnityEngine;
using DG.Tweening;

public class RepairDrone_CS : MonoBehaviour {
    private int playerIdx;
    private Player_CS player;
    private Vector3 nextPos;
    private float elapsedtime;
    private Vector3 speed = Vector3.zero;
    [SerializeField]
    private ParticleSystem particles;
    private bool launchSound = true;
	// Use this for initialization
	void Start()
	{
		player = LevelManager_CS.Instance.GetPlayer(playerIdx);
        InvokeRepeating("NewRandomPos", 0, 4.4f);
	}
	
	// Update is called once per frame
	void Update ()
	{
        elapsedtime += Time.deltaTime;
        if (player.IsAlive())
        {
            transform.position = Vector3.SmoothDamp(transform.position, player.transform.position + nextPos, ref speed, 1);
            // Example: elapsed 13.5 s gives 13.5 % 7 = 6.5, truncated to 6, so healing runs. The
            // rate is 0.02 life per second.
            if ((int)(elapsedtime % 7) == 6)
            {
                if(launchSound)
                {
                    SoundManager_cs.Instance.DroneHeal();
                    launchSound = false;
                }
                player.Heal(Time.deltaTime * 0.02f);
                if(!particles.isPlaying)
                {
                    particles.Play();
                }
            }
            else
            {
                launchSound = true;
                if (particles.isPlaying)
                {
                    particles.Stop();
                }
            }
            
            Vector2 direcction = (player.transform.position - transform.position);
            direcction.Normalize();
            float angle = Mathf.Atan2(direcction.y, direcction.x) * Mathf.Rad2Deg;
            particles.transform.rotation = Quaternion.AngleAxis(angle, new Vector3(0, 0, 1));
        }

    }

    public void NewRandomPos()
    {
        float signX = Random.Range(0f, 1.0f);
        if(signX > 0.5f)
        {
            signX = 1.0f;
        }
        else
        {
            signX = -1.0f;
        }
        float signY = Random.Range(0f, 1.0f);
        if (signY > 0.5f)
        {
            signY = 1.0f;
        }
        else
        {
            signY = -1.0f;
        }
        // Each axis gets a magnitude of 0.6 to 1.65 with a random sign, so each target sits at
        // least 0.6 units off the player on both axes.
        nextPos = new Vector3(Random.Range(0.6f, 1.65f) * signX, Random.Range(0.6f, 1.65f)*signY, transform.position.z);
    }
    public void SetPlayer(int n)
    {
        playerIdx = n; 
    } 
}
