/*
 * Shows one randomly chosen civilian, links it to the enemy script found through its grandparent,
 * and calls for help with gender-matched voice clips until Escape is called, after which the
 * civilian walks to the escape point.
 */
using UnityEngine;

public class CivilianHandler : MonoBehaviour {
    public GameObject[] Civilian;
    public bool IsMove;
    public Transform EscapePosition;
    public bool IsMale;
    public AudioClip[] FemaleHelpVoice;
    public AudioClip[] MaleHelpVoice;


    private int rand;
    private int helpRand;

    private void Start()
    {
        rand = Random.Range(0, Civilian.Length);
        Civilian[rand].SetActive(true);
        Debug.Log("name is : "+Civilian[rand].transform.parent.transform.parent.GetChild(1).transform.GetChild(0).name);
        // The lookup goes to the civilian's grandparent, then its second child and that child's
        // first child, so the scene hierarchy must keep that layout.
        Civilian[rand].transform.parent.transform.parent.GetChild(1).transform.GetChild(0).GetComponent<TrainEnemyBehaviour>().Civilian = Civilian[rand];
        // Indexes 0 and 1 are treated as male; any other index as female.
        if (rand == 0 || rand == 1)
        {
            IsMale = true;
        }
        else
        {
            IsMale = false;
        }
        Civilian[rand].transform.parent.transform.parent.GetChild(1).transform.GetChild(0).GetComponent<TrainEnemyBehaviour>().Ismale = IsMale;
        InvokeRepeating("PlayHelpSound", 1f, 2.5f);
    }


   

    private void Update()
    {

        if(IsMove)
        {
            // Moves at 2.5 units per second; MoveTowards stops at the escape point without
            // overshooting.
            Civilian[rand].transform.position = Vector3.MoveTowards(Civilian[rand].transform.position, EscapePosition.transform.position, Time.deltaTime * 2.5f);
        }
    }

    public void Escape()
    {
        IsMove = true;
        // Cancelling the repeat ends the help calls once the civilian starts fleeing.
        CancelInvoke("PlayHelpSound");

    }

    private void PlayHelpSound()
    {
        if(IsMale)
        {
            // No clip is played while there is no main camera, or with sounds off.
            if (Camera.main != null && PlayerPrefs.GetString("Sounds") == "True")
            {
                helpRand = Random.Range(0, MaleHelpVoice.Length);
                AudioSource.PlayClipAtPoint(MaleHelpVoice[helpRand], Camera.main.transform.position);

            }

        }else
        {
            if (Camera.main != null && PlayerPrefs.GetString("Sounds") == "True")
            {
                helpRand = Random.Range(0, FemaleHelpVoice.Length);
                AudioSource.PlayClipAtPoint(FemaleHelpVoice[helpRand], Camera.main.transform.position);

            }

        }
    }
}
