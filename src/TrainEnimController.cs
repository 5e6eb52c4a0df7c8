/*
 * Turns enemy actions into Animator parameters on the same GameObject. playShootAnim and
 * playRunAnim set Shoot and Run opposite to each other, walking, reload and hijack shooting set
 * single bools, and death and hits fire triggers. Every animation method checks Anim first, so
 * without an Animator the calls do nothing. The exception is PlayHitAnim, which still asks the
 * sibling TrainEnemyBehaviour to play its hit sound.
 */
using UnityEngine;

public class TrainEnimController : MonoBehaviour {

    public Animator Anim;
	// Use this for initialization
	void Awake () {
        Anim = GetComponent<Animator>();
    }
	
    void Start()
    {
        
    }


    // Update is called once per frame
    void Update () {
	
	}

    public void playShootAnim()
    {
        if (Anim != null)
        {
            Anim.SetBool("Shoot", true);
            Anim.SetBool("Run", false);
        }
    }
    public void playRunAnim()
    {
        if (Anim != null)
        {
            Anim.SetBool("Run", true);
            Anim.SetBool("Shoot", false);

        }
    }

    public void playWalkAnim()
    {
        if (Anim != null)
        {
            Anim.SetBool("IsWalkInitial", true);
        }
    }


    public void playLeftMoveAnim()
    {
        if (Anim != null)
        {

        }
    }

    public void PlayRightMoveAnim()
    {
        if (Anim != null)
        {
            
        }
    }

    public void PlayReloadAnim()
    {
        if(Anim != null)
        {
            Anim.SetBool("Reload", true);
        }
    }

    public void PlayDeathAnim()
    {
        if(Anim != null)
        {
            Anim.SetTrigger("Die1");
        }
    }


    public void PlayHitAnim()
    {
        if (Anim != null)
        {
            // Random.Range(0, 4) gives 0–3, picking one of four hit triggers with equal odds; 3
            // falls to the else branch.
            int randHit = Random.Range(0, 4);
            if (randHit == 0)
            {
                Anim.SetTrigger("IsHit1");
            }
            else if (randHit == 1)
            {
                Anim.SetTrigger("IsHit2");
            }
            else if (randHit == 2)
            {
                Anim.SetTrigger("IsHit3");
            }
            else
            {
                Anim.SetTrigger("IsHit4");
            }
        }
        // Needs a TrainEnemyBehaviour on the same object; without one, GetComponent returns null
        // and this call throws.
        GetComponent<TrainEnemyBehaviour>().PlayHitSound();
    }

    public void PlayShootOfHijacking()
    {
        if(Anim != null)
        {
            Anim.SetBool("Shoot", true);
        }
    }

    void OnTriggerEnter(Collider hit){
		if (hit.GetComponent<Collider> ().tag.Equals ("Bullet")) {

		}
	}
}
