/*
 * Controls one train enemy: moving between waypoints, shooting at the player, taking damage and,
 * as a hijacker, killing its hostage. Update does nothing once IsDead and fires while IsShoot.
 * Movement depends on EnemyType: WalkingAtStart loops through Positions without firing, Walking
 * goes to one waypoint then stops to fire, and Still runs once to Positions[0] and fires. Walking
 * and Still wait until Change sets IsMove, for example through AlertEnim. For Walking,
 * StopRunningAndFire schedules Change again, so it keeps alternating between moving and firing.
 * Animations go through the sibling TrainEnimController, and each sound plays only when the
 * "Sounds" preference is "True".
 */
using UnityEngine;

public class TrainEnemyBehaviour : MonoBehaviour {

    /// <summary>
    /// Hijacking enemies neither move nor fire from Update. They act only through the 40-second
    /// timer and calls such as KillAndDie, DieHijackingEnemy or EscapeCivilian.
    /// </summary>
    public enum Type { Walking,Still,Hijacking,WalkingAtStart}

    public Type EnemyType;

    /// <summary>
    /// Walking and WalkingAtStart use indexes 0–2, so at least three entries are needed; Still uses
    /// only Positions[0].
    /// </summary>
    public Transform[] Positions;
    /// <summary>
    /// Target waypoint index, always 0–2: arrival advances it 0→1→2→0, and Change sets it at
    /// random.
    /// </summary>
    int CurrentPos;

    TrainEnimController trainEnimController;

    bool IsMove;
    bool IsDead;

    bool IsShoot;

    public GameObject Player;

    public float health;

    bool IsAlert;
    bool IsStartWalk;

    public GameObject Civilian;
    public GameObject RagDollOfHijacking;
    /// <summary>
    /// Time of the last shot, seeded in Awake, so no shot comes earlier than 0.75 s after Awake.
    /// </summary>
    float CurrentTime;
    public Transform ShootPosition;
    public GameObject Bullet;
    public AudioClip[] DieSound;
    public AudioClip HitSound;
    public AudioClip FireSound;
    public AudioClip WalkSound;
    public AudioClip HijackingFire;
    private AudioSource _audioSource;

    public bool Ismale;

    public AudioClip FemaleDieSound;
    public AudioClip MaleDieSound;

    /// <summary>
    /// With 5, the fire sound plays on shots 5, 10, 15 and so on; a value of 1 or less makes every
    /// shot audible.
    /// </summary>
    public int SoundAfterBullet = 5;
    int CountBullet; 


    void Start ()
    {
        if(EnemyType == Type.WalkingAtStart)
        {
            IsStartWalk = true;
            trainEnimController.playWalkAnim();
            PlayWalkSound();
        }
    }

    void Awake()
    {
        // Fetched before the WalkingAtStart branch below, which calls into it.
        trainEnimController = GetComponent<TrainEnimController>();

        if(EnemyType == Type.Hijacking)
        {
            // A hijacker still alive 40 s after Awake shoots its hostage and ends the game.
            // Destroying it first, as DieHijackingEnemy and EscapeCivilian do, keeps this call
            // from running.
            Invoke("KillAndDie", 40f);
        }

        
        Player = GameObject.FindGameObjectWithTag("Player");
        CurrentTime = Time.time;

        if (EnemyType == Type.WalkingAtStart)
        {
            IsStartWalk = true;
            trainEnimController.playWalkAnim();
            PlayWalkSound();
        }

        _audioSource = GetComponent<AudioSource>();

    }
	void Update ()
    {
        if (IsDead) return;

        if (EnemyType == Type.WalkingAtStart && IsStartWalk)
        {
            ContinueMove();
        }

        // At most one bullet per 0.75 s: after a shot at t = 10.0, the next comes once Time.time
        // passes 10.75. Nothing fires after GamePlayController.isOver is set.
        if(IsShoot && Time.time > CurrentTime + 0.75f && !GamePlayController.isOver)
        {
            CurrentTime = Time.time;
            ShootPosition.transform.LookAt(Player.transform);
            Instantiate(Bullet, ShootPosition.transform.position, transform.rotation);
            CountBullet++;
            if(CountBullet >= SoundAfterBullet)
            {
                CountBullet = 0;
                PlayShootSound();
            }
        }

        if(EnemyType == Type.Walking)
        {
            if (!IsMove) return;
            Changeposition();
        }

        if(EnemyType == Type.Still)
        {
            if (!IsMove) return;
            transform.position = Vector3.MoveTowards(transform.position, Positions[0].transform.position, Time.deltaTime * 2.5f);
            transform.LookAt(Positions[0].transform);

            if(Vector3.Distance( transform.position, Positions[0].transform.position ) <= 0.05f)
            {
                StopRunningAndFire();
            }
        }
    }

    /// <summary>
    /// Loops through Positions 0→1→2→0 without firing. The loop ends when Change turns the enemy
    /// into Walking, which stops Update from calling this method.
    /// </summary>
    private void ContinueMove()
    {
        if(CurrentPos == 0)
        {
            transform.position = Vector3.MoveTowards(transform.position, Positions[0].transform.position, Time.deltaTime * 2.5f);
            transform.LookAt(Positions[0].transform);

            if (Vector3.Distance(transform.position, Positions[0].transform.position) <= 0.05f)
            {
                CurrentPos = 1;
            }
        }
        else if (CurrentPos == 1)
        {
            transform.position = Vector3.MoveTowards(transform.position, Positions[1].transform.position, Time.deltaTime *  2.5f);
            transform.LookAt(Positions[1].transform);

            if (Vector3.Distance(transform.position, Positions[1].transform.position) <= 0.05f)
            {
                CurrentPos = 2;
            }

        }
        else if (CurrentPos == 2)
        {
            transform.position = Vector3.MoveTowards(transform.position, Positions[2].transform.position, Time.deltaTime * 2.5f);
            transform.LookAt(Positions[2].transform);

            if (Vector3.Distance(transform.position, Positions[2].transform.position) <= 0.05f)
            {
                CurrentPos = 0;
            }
        }
    }

    /// <summary>
    /// Arrival advances CurrentPos and stops to fire, but the Change call that restarts movement
    /// replaces that index with a random 0–2. If Change picks the waypoint already reached, the
    /// enemy fires again on the next Update without moving.
    /// </summary>
    void Changeposition()
    {
        if(CurrentPos == 0)
        {
            transform.position = Vector3.MoveTowards(transform.position, Positions[0].transform.position, Time.deltaTime * 2.5f);
            transform.LookAt(Positions[0].transform);

            if(Vector3.Distance(transform.position, Positions[0].transform.position) <= 0.05f)
            {
                CurrentPos = 1;
                StopRunningAndFire();
            }
        }
        else if(CurrentPos == 1)
        {
            transform.position = Vector3.MoveTowards(transform.position, Positions[1].transform.position, Time.deltaTime * 2.5f);
            transform.LookAt(Positions[1].transform);

            if (Vector3.Distance(transform.position, Positions[1].transform.position) <= 0.05f)
            {
                CurrentPos = 2;
                StopRunningAndFire();
            }

        }
        else if(CurrentPos == 2)
        {
            transform.position = Vector3.MoveTowards(transform.position, Positions[2].transform.position, Time.deltaTime * 2.5f);
            transform.LookAt(Positions[2].transform);

            if (Vector3.Distance(transform.position, Positions[2].transform.position) <= 0.05f)
            {
                CurrentPos = 0;
                StopRunningAndFire();
            }
        }
    }

    /// <summary>
    /// Switches from moving to shooting and faces the player, finding it again by the "Player" tag
    /// if it was lost. Only Walking enemies return to Change, after 6 to 9 whole seconds, because
    /// the int overload of Random.Range excludes 10.
    /// </summary>
    void StopRunningAndFire()
    {
        IsMove = false;
        IsShoot = true;
        if(Player == null)
        {
            Player = GameObject.FindGameObjectWithTag("Player");
        }
        transform.LookAt(Player.transform);
        trainEnimController.playShootAnim();

        if(EnemyType == Type.Walking)
        { 
            int RandTime = Random.Range(6, 10);
            Invoke("Change", RandTime);
        }
    }

    /// <summary>
    /// Starts moving toward a random waypoint 0–2 and stops shooting. A WalkingAtStart enemy
    /// becomes Walking here, which ends the ContinueMove loop and begins the stop-and-fire cycle.
    /// </summary>
    public void Change()
    {
        IsMove = true; 
        IsShoot = false;
        trainEnimController.playRunAnim();
        PlayWalkSound();
        int RandomPos = Random.Range(0, 3);
        CurrentPos = RandomPos;

        if(EnemyType == Type.WalkingAtStart)
        {
            EnemyType = Type.Walking;
        }
    }
         

    public void Attack()
    {
        trainEnimController.playShootAnim();
    }

    /// <summary>
    /// For example, health 100 hit for 30 leaves 70 and plays a random hit reaction, which also
    /// plays the hit sound. At or below zero, the enemy is marked dead and its GameObject is
    /// deactivated rather than destroyed.
    /// </summary>
    public void ApplyDamage(float damage)
    {
        health -= damage;

        if (health <= 0)
        {
            IsDead = true;
            this.gameObject.SetActive(false);
        }
        else
        {
            trainEnimController.PlayHitAnim();
        }
    }

    /// <summary>
    /// Movement starts one second later through Change, which also turns a WalkingAtStart enemy
    /// into Walking.
    /// </summary>
    public void AlertEnim()
    {
        Invoke("Change", 1f);
    }

    /// <summary>
    /// The gunshot, the hijacker's death sound and the civilian's scream need the "Sounds"
    /// preference to be "True". The shoot animation plays whatever that setting is.
    /// </summary>
    public void KillAndDie()
    {
        Civilian.GetComponent<Animator>().SetTrigger("Die1");
        trainEnimController.PlayShootOfHijacking();
        if (PlayerPrefs.GetString("Sounds").Equals("True"))
        {
            AudioSource.PlayClipAtPoint(HijackingFire, Camera.main.transform.position);
            PlayDieSound();
            if (Ismale)
            {
                AudioSource.PlayClipAtPoint(MaleDieSound, Camera.main.transform.position);
            }
            else
            {
                AudioSource.PlayClipAtPoint(FemaleDieSound, Camera.main.transform.position);

            }
        }
        // Cancels pending PlayHelpSound invokes on the scene's CivilianHandler, if one exists, so
        // the help calls stop after the shot.
        var handler = FindObjectOfType<CivilianHandler>();
        if(handler != null)
        {
            handler.CancelInvoke("PlayHelpSound");
        }
        Invoke("JustHandsUp", 1f);
    }

    void JustHandsUp()
    {
        trainEnimController.PlayDeathAnim();
        var gameController = FindObjectOfType<GamePlayController>();
         
        if(gameController != null)
        {
            gameController.GameIsOver();
        }
    }

    /// <summary>
    /// Destroy takes effect at the end of the frame, so transform and parent are still readable for
    /// placing the ragdoll. Killing the hijacker also ends the game through GameIsOver, the same
    /// call that follows the hostage's death.
    /// </summary>
    public void DieHijackingEnemy()
    {
        Destroy(this.gameObject);
        GameObject Death = (GameObject)Instantiate(RagDollOfHijacking, transform.position, transform.rotation);
        Death.transform.parent = this.transform.parent;
        var gameController = FindObjectOfType<GamePlayController>();

        if (gameController != null)
        {
            gameController.GameIsOver();
        }

        PlayDieSound();
    }

    /// <summary>
    /// Same ragdoll swap as DieHijackingEnemy, but this frees the civilian instead of ending the
    /// game. RunCivilian needs Civilian to have an Animator and a parent carrying a
    /// CivilianHandler.
    /// </summary>
    public void EscapeCivilian()
    {
        Destroy(this.gameObject);
        GameObject Death = (GameObject)Instantiate(RagDollOfHijacking, transform.position, transform.rotation);
        Death.transform.parent = this.transform.parent;
        RunCivilian();
        PlayDieSound();

    }   

    private void RunCivilian()
    {
        Civilian.GetComponent<Animator>().SetBool("Escape",true);
        Civilian.transform.parent.GetComponent<CivilianHandler>().Escape();
    }

    /// <summary>
    /// DieSound must hold a clip when sounds are on, because Random.Range(0, 0) returns 0 and
    /// indexing an empty array throws. The clip plays at the camera through PlayClipAtPoint, so
    /// _audioSource is only checked, not used.
    /// </summary>
    public void PlayDieSound()
    {
        int randNum = Random.Range(0, DieSound.Length); 
        if (PlayerPrefs.GetString("Sounds") == "True" && _audioSource != null)
        {
            AudioSource.PlayClipAtPoint(DieSound[randNum], Camera.main.transform.position);
        }
    }

    /// <summary>
    /// Plays through this enemy's AudioSource only when the "Sounds" preference is exactly "True"
    /// and Awake found a source; the shoot and walk sounds below follow the same rule.
    /// </summary>
    public void PlayHitSound()
    {
        if (PlayerPrefs.GetString("Sounds") == "True" && _audioSource != null)
        {
            _audioSource.PlayOneShot(HitSound);
        }
    }

    public void PlayShootSound()
    {
        if (PlayerPrefs.GetString("Sounds") == "True" && _audioSource != null)
        {
            _audioSource.PlayOneShot(FireSound);
        }
    }

    public void PlayWalkSound()
    {
        if (PlayerPrefs.GetString("Sounds") == "True" && _audioSource != null)
        {
            _audioSource.PlayOneShot(WalkSound);
        }
    }


} 
