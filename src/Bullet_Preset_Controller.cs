/*
 * Flies a bullet toward whatever lies straight ahead, with a camera that turns a hit on Body, Head
 * or Legs into a slow-motion shot. Update measures the target distance once, then moves the bullet
 * and, for such hits, changes time scale and camera by how close it now is. A collision stops the
 * bullet, detaches the camera and destroys both later.
 */
using UnityEngine;
using System.Collections;
using UnityStandardAssets.ImageEffects;

public class Bullet_Preset_Controller : MonoBehaviour
{
	public GameObject[] Extras;
	public GameObject Cam;
	public GameObject ChildBullet;
    public GameObject Explosion;
    public bool CamCheck = true;
    public bool StartCam;
	public bool Rush;
    public bool StopMovement = true;

	float Distance;
	int Hit_Effect;
	RaycastHit hit;	
	bool Cam_Move_Check = false;

	void Awake()
	{

	}

	void Start ()
	{
		StartCoroutine(Bullet_Rush());
		// Integer Random.Range excludes the upper bound, so Hit_Effect is 0, 1 or 2, matching the
		// three camera drift cases in Update.
		Hit_Effect = Random.Range(0,3);
	}

	IEnumerator Bullet_Rush()
	{
		yield return new WaitForSeconds(0.1f);
		Rush = true;
	}
	void Update ()
	{
		// The distance to the target is measured once, on the first frame the ray finds it.
		if(CamCheck && Physics.Raycast(transform.localPosition , Vector3.forward , out hit))
		{
			CamCheck = false;
			Debug.DrawLine(transform.localPosition , hit.transform.position);
			print(hit.collider.gameObject.name);
			Distance = hit.distance;
			if(hit.collider.gameObject.tag == "Body" || hit.collider.gameObject.tag == "Head" ||hit.collider.gameObject.tag == "Legs")
			{
				StartCam = true;
				Time.timeScale = 0.05f;			
			}else
			{
				Cam.SetActive(false);
				Destroy(gameObject,5f);
			}
		}

		if(StartCam)
		{
			if(Physics.Raycast(transform.position , Vector3.forward , out hit))
			{

				// Bands are fractions of the first measured distance: with Distance 40, hits
				// between 10 and 38 units speed time up by 0.025 per frame, and hits under 10
				// units enter the close-up.
				if(hit.distance < Distance * 95/100 && hit.distance > Distance * 25/100)
				{
					if(Time.timeScale < 1)
					{
						Time.timeScale = Time.timeScale + .025f;		
					}

					Cam.GetComponent<MotionBlur>().enabled = true;

				}else if(hit.distance < Distance * 25/100)
				{	
					Rush = false;
					if(StopMovement == true)
					{
						// Lowers time by 0.05 per frame only while above 0.075, so the scale
						// settles near that floor.
						if(Time.timeScale > 0.075f)Time.timeScale = Time.timeScale - .05f;		
					}

					Cam.GetComponent<MotionBlur>().enabled = false;
					Cam.transform.LookAt(hit.collider.gameObject.transform.position);
					if(Cam_Move_Check == false)
					{
						Cam.transform.Translate(Vector3.back * 3.5f* Time.deltaTime);
						Cam_Move_Check = true;	
					}


					if(StopMovement == true)
					{
						switch(Hit_Effect)
						{
							case 0 : 
								Cam.transform.Translate(Vector3.left * 5.5f * Time.deltaTime);
							break;
							case 1 : 
								Cam.transform.Translate(Vector3.right * 5.5f * Time.deltaTime);
							break;
							case 2 : 
								Cam.transform.Translate(Vector3.up * 2f * Time.deltaTime);
							break;
						}
					}
				}
			}
		}
		if(StopMovement == true)
		{
			// Speed scales with the target distance: Distance 40 gives 20 units per second of
			// scaled time.
			transform.Translate(Vector3.forward * Time.deltaTime * (Distance *50/100));
			ChildBullet.transform.Rotate(0,0,-25);
		}
	}

	public IEnumerator DestroyBullet ()
	{
		// WaitForSeconds counts scaled time, so at the 0.5 scale set on a target hit this lasts
		// about 8 real seconds.
		yield return new WaitForSeconds(4f);
		Time.timeScale = 1;
		Destroy(this.gameObject);
		Destroy(Cam);
	}

	void OnCollisionEnter (Collision collision)
	{
		gameObject.GetComponent<BoxCollider>().enabled = false;
        Explosion.SetActive(true);
        ChildBullet.GetComponent<MeshRenderer>().enabled = false;
        StopMovement = false;
		// Detached so the camera stops following the halted bullet and is destroyed on its own in
		// DestroyBullet.
		Cam.transform.parent = null;
		StartCoroutine(DestroyBullet());
		print(collision.gameObject.tag);
		for (int i = 0; i <= Extras.Length - 1; ++i) 
		{
			Extras [i].SetActive (false);
		}
		if(StartCam == true)Time.timeScale = 0.5f;
	}
}
