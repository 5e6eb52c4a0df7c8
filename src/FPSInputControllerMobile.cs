/*
 * Turns mobile UI button events and the F key into actions for a first-person shooter. Handlers
 * store flags, and Update acts on them each frame: it fires while the shoot flag is held and eases
 * the current gun camera's field of view toward a target. The gun category, read from the
 * PlayerPrefs keys "Sniper_CurrentGunName" and "Rifle_CurrentGunName", decides how zoom behaves
 * and whether the weapon-switch button is shown. The FPSController and GunHanddle on the same
 * GameObject are fetched in Awake, which Unity runs before Start, so viewButton can use
 * gunHanddle.
 */
using UnityEngine;
using UnityEngine.UI;

public class FPSInputControllerMobile : MonoBehaviour
{
    public float defaultFOV = 60;
    private GunHanddle gunHanddle;
    private FPSController FPSmotor;
    public Text zoomValueTxt;
    public Transform left, right;
    Vector3 tempLeft, tempRight;

    bool isLeft, isRight;

    void Start()
    {
        viewButton();
    }

    /// <summary>
    /// The switch button is shown only when the owned list for the current category holds more than
    /// one gun. Any sniper name other than the three listed falls through to the Assault count.
    /// </summary>
    void viewButton()
    {
        if (PlayerPrefs.GetString("Sniper_CurrentGunName") == "M 107" || PlayerPrefs.GetString("Sniper_CurrentGunName") == "MK 11" || PlayerPrefs.GetString("Sniper_CurrentGunName") == "M4A 1")
        {
            if (gunHanddle.Sniper.Count > 1)
            {
                SwitchButton.SetActive(true);
            }
            else
            {
                SwitchButton.SetActive(false);
            }
        }
        else
        {
            if (gunHanddle.Assault.Count > 1)
            {
                SwitchButton.SetActive(true);
            }
            else
            {
                SwitchButton.SetActive(false);
            }
        }
    }

    public Transform[] randomPoints;

    public DoorAnims doorAnims;
    void Awake()
    {
        FPSmotor = GetComponent<FPSController>();
        gunHanddle = GetComponent<GunHanddle>();
        // A random index in 0 to randomPoints.Length minus 1; Unity's int Range excludes the upper
        // bound.
        int rndNum = Random.Range(0, randomPoints.Length);
    }


    public void goToLeft(bool l)
    {
        isLeft = l;
    }
    public void goToRight(bool r)
    {
        isRight = r;
    }

    public GameObject zoomSliderObj;
    bool shootUp, Once;
    public bool isDoingZoom;
    void Update()
    {
        // The button or the F key fires, but not once GamePlayController.isOver is set.
        if ((shootUp || Input.GetKey(KeyCode.F)) && !GamePlayController.isOver)
        {
            shoot();
        }
        FPSmotor.Holdbreath(0);


        if (PlayerPrefs.GetString("Sniper_CurrentGunName") == "M 107" || PlayerPrefs.GetString("Sniper_CurrentGunName") == "MK 11" || PlayerPrefs.GetString("Sniper_CurrentGunName") == "M4A 1")
        {
            if (isDoingZoom)
            {
                // The slider lowers the target FOV by 10 per step: a value of 2 gives 60 minus 20,
                // which is 40. At 60 fps each frame moves about 0.83 degrees, so 60 to 40 takes
                // about 24 frames.
                float toFov = Mathf.MoveTowards(gunHanddle.CurrentGun.NormalCamera.fieldOfView, defaultFOV - ZoomerSlider.value * 10, 50 * Time.deltaTime);
                // Once the target is reached, MoveTowards returns the same value, and this check
                // skips the redundant write.
                if (toFov != gunHanddle.CurrentGun.NormalCamera.fieldOfView)
                {
                    gunHanddle.CurrentGun.NormalCamera.fieldOfView = toFov;
                }
            }
            else if (!isDoingZoom)
            {
                float toFov = Mathf.MoveTowards(gunHanddle.CurrentGun.NormalCamera.fieldOfView, defaultFOV, 50 * Time.deltaTime);
                if (toFov != gunHanddle.CurrentGun.NormalCamera.fieldOfView)
                {
                    gunHanddle.CurrentGun.NormalCamera.fieldOfView = toFov;
                }
            }

        }

        else if (PlayerPrefs.GetString("Rifle_CurrentGunName") == "M 16" || PlayerPrefs.GetString("Rifle_CurrentGunName") == "AK 47" || PlayerPrefs.GetString("Rifle_CurrentGunName") == "HK MP5")
        {
            // For these rifles both branches ease back to defaultFOV.
            if (isDoingZoom)
            {
                float toFov = Mathf.MoveTowards(gunHanddle.CurrentGun.NormalCamera.fieldOfView, defaultFOV, 50 * Time.deltaTime);
                if(toFov != gunHanddle.CurrentGun.NormalCamera.fieldOfView)
                {
                    gunHanddle.CurrentGun.NormalCamera.fieldOfView = toFov;
                }
            }
            else if(!isDoingZoom)
            {
                float toFov = Mathf.MoveTowards(gunHanddle.CurrentGun.NormalCamera.fieldOfView, defaultFOV, 50 * Time.deltaTime);
                if (toFov != gunHanddle.CurrentGun.NormalCamera.fieldOfView)
                {
                    gunHanddle.CurrentGun.NormalCamera.fieldOfView = toFov;
                }
            }
        }
    }
    public void shoot()
    {
        gunHanddle.Shoot();
        if (!Animal.Alert)
        {
            Animal.Alert = true;
        }
    }

    public void assualtShooting(bool s)
    {
        shootUp = s;
        // Once is never cleared here, so only the first call, press or release, alerts every
        // TrainEnemyBehaviour and opens all doors.
        if (!Once)
        {
            Once = true;
            TrainEnemyBehaviour[] TrainEnemy = FindObjectsOfType<TrainEnemyBehaviour>();
            if (TrainEnemy.Length > 0)
            {
                for (int i = 0; i < TrainEnemy.Length; i++)
                {
                    TrainEnemy[i].AlertEnim();
                }
            }


            doorAnims.OpenAllDoors();
        }

    }

    public void zoomToggle()
    {
        gunHanddle.Zoom();
        // Copying the gun's Zooming state lets Update's FOV easing follow the toggle.
        isDoingZoom = gunHanddle.CurrentGun.Zooming;

        if(PlayerPrefs.GetString("Rifle_CurrentGunName") == "M 16" || PlayerPrefs.GetString("Rifle_CurrentGunName") == "AK 47" || PlayerPrefs.GetString("Rifle_CurrentGunName") == "HK MP5")
        {
            // Rifles never show the zoom slider; ChangeState runs on every toggle.
            gunHanddle.CurrentGun.ChangeState();
            zoomSliderObj.SetActive(false);
        }
        else
        {
            zoomSliderObj.SetActive(gunHanddle.CurrentGun.Zooming);
        }

        
        // The switch button is hidden while zoomed. Otherwise viewButton runs after
        // SetActive(true) and can hide it again based on the current category's count.
        if(gunHanddle.Sniper.Count>1 && !isDoingZoom)
        {
            SwitchButton.SetActive(true);
            viewButton();
        }
        else if (gunHanddle.Assault.Count > 1 && !isDoingZoom)
        {
            SwitchButton.SetActive(true);
            viewButton();
        }
        else
        {
           SwitchButton.SetActive(false);
        }
    }

    public Slider ZoomerSlider;
    float zoomValueCurrent;
    bool isZooming;

    public void zooming(float value)
    {
        // A value of 1.5 stores 25 and shows "1.5x".
        zoomValueCurrent = 40 - value * 10;

        zoomValueTxt.text = value.ToString("0.0") + "x";
    }

    public void zoominPress(bool z)
    {
        isZooming = z;
    }

    public GameObject SwitchButton;
    public void weaponChange()
    {
        gunHanddle.SwitchGun();
    }
}
