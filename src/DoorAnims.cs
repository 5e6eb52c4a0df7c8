/*
 * Sets up a train scene from saved preferences: Awake starts the train and helicopter loops and
 * picks skybox and environment by series, and Start shows a cargo on certain levels and schedules
 * doors, horn and helicopter voice lines. Doors open by enabling their animators, either two
 * seconds in when the target is Killer or one second after OpenAllDoors.
 */
using UnityEngine;

public class DoorAnims : MonoBehaviour
{
    public Animator[] Doors;
    public GameObject[] Cargos;
    public AudioSource _audioSource;
    public AudioSource HeliAudioSource;
    public AudioSource HeliVoices_A_S;
    public AudioClip TrainSound;
    public AudioClip DoorOpeningSound;
    public AudioClip HornSOund;
    public AudioClip HeliSound;
    public GameObject SnowEnviro, JungleEnviro;
    public Material Snow, Jungle;
    public AudioClip[] HeliRunTimeVoices;

    // Use this for initialization
    void Start()
    {
        if (PlayerPrefs.GetString("GPTarget").Equals("Killer"))
        {
            Invoke("OpenDoors", 2f);
        }

        // The key joins season, series and a suffix, so series Primary with season S reads
        // SPrimary_Level; a missing key gives 0, which shows no cargo.
        int level = PlayerPrefs.GetInt((PlayerPrefs.GetString("GPSeason") + PlayerPrefs.GetString("GPSeries")) + "_Level");
        // Levels 3 and 10 share the first cargo; levels 6 and 8 use the second and third.
        if (level == 3)
        {
            Cargos[0].SetActive(true);
        }else if (level == 6)
        {
            Cargos[1].SetActive(true);
        }else if (level == 8)
        {
            Cargos[2].SetActive(true);
        }else if (level == 10)
        {
            Cargos[0].SetActive(true);
        }

        // Both repeat for the life of the component; each call checks the sound setting itself.
        InvokeRepeating("PlayHornSound", 10f, 15f);
        InvokeRepeating("PlayHeliRunTimeSOund", 3f, 5f);
    }

    /// <summary>
    /// Awake runs before Start, so the loops and scene look are set before cargo and doors are
    /// scheduled.
    /// </summary>
    void Awake()
    {
        if (PlayerPrefs.GetString("Sounds") == "True")
        {
            if (_audioSource != null)
            {
                _audioSource.clip = TrainSound;
                _audioSource.Play();
            }
        }

        if (PlayerPrefs.GetString("Sounds") == "True")
        {
            if (HeliAudioSource != null)
            {
                HeliAudioSource.clip = HeliSound;
                HeliAudioSource.Play();
            }
        }
        if (PlayerPrefs.GetString("GPSeries") == "Primary")
        {
            // Only the Primary branch turns fog on; Support leaves fog as it was and swaps the
            // snow environment for the jungle one.
            RenderSettings.fog = true;
            RenderSettings.skybox = Snow;
        }else if(PlayerPrefs.GetString("GPSeries") == "Support")
        {
            RenderSettings.skybox = Jungle;
            JungleEnviro.SetActive(true);
            SnowEnviro.SetActive(false);
        }
    }

    void PlayHeliRunTimeSOund()
    {
        // Skipped during any time scaling, including slow motion, after game over, and with sounds off.
        if(Time.timeScale == 1 && !GamePlayController.isOver && PlayerPrefs.GetString("Sounds") == "True")
        {
            int rand = 0;
            rand = Random.Range(0, HeliRunTimeVoices.Length);
            HeliVoices_A_S.clip = HeliRunTimeVoices[rand];
            HeliVoices_A_S.PlayOneShot(HeliRunTimeVoices[rand]);
        }

    }

    // Update is called once per frame
    void Update()
    {
    }

    public void OpenAllDoors()
    {
        Invoke("OpenDoors", 1f);
        Invoke("PlayDoorOpenSound", 1f);
    }

    void OpenDoors()
    {
        for (int i = 0; i < Doors.Length; i++)
        {
            // Doors animate once their Animator is enabled here; calling this again changes
            // nothing.
            Doors[i].enabled = true;
        }
    }

    void PlayDoorOpenSound()
    {
        if (PlayerPrefs.GetString("Sounds") == "True")
        {
            AudioSource.PlayClipAtPoint(DoorOpeningSound, Camera.main.transform.position);
        }
    }

    void PlayHornSound()
    {
        if (Camera.main && PlayerPrefs.GetString("Sounds") == "True")
        {
            AudioSource.PlayClipAtPoint(HornSOund, Camera.main.transform.position);
        }
    }
}
