using UnityEngine;

/// One gun: a ray from NormalCamera along its forward, at most once per fireInterval.
public class Gun : MonoBehaviour {
	public Camera NormalCamera;
	public bool Zooming;
	public float damage = 50;
	public float fireInterval = 0.2f;
	public int killScore = 100;
	public Vector3 hipPosition, aimPosition;
	public GameObject BulletCam;
	private float lastShot = -Mathf.Infinity;

	public void Zoom () {
		Zooming = !Zooming;
	}

	public void ChangeState () {
		transform.localPosition = Zooming ? aimPosition : hipPosition;
	}

	public void Shoot () {
		if (Time.time < lastShot + fireInterval) {
			return;
		}
		lastShot = Time.time;
		RaycastHit hit;
		if (Physics.Raycast (NormalCamera.transform.position, NormalCamera.transform.forward, out hit)) {
			GamePlayController gpc = FindObjectOfType<GamePlayController> ();
			TrainEnemyBehaviour enemy = hit.collider.GetComponentInParent<TrainEnemyBehaviour> ();
			string part = hit.collider.tag;
			if (part == "Head" || part == "Body" || part == "Legs") {
				gpc.getHitPoint (part);
			}
			if (enemy != null) {
				bool takenOut;
				if (enemy.EnemyType == TrainEnemyBehaviour.Type.Hijacking) {
					enemy.EscapeCivilian ();
					takenOut = true;
				} else {
					enemy.ApplyDamage (damage);
					takenOut = enemy.health <= 0;
				}
				if (takenOut) {
					gpc.getTarget (1);
					gpc.getScore (killScore);
				}
			}
		}
		// Spawned after the shot's own ray so the bullet's collider cannot block it; its ray runs on its first Update.
		if (BulletCam != null) {
			Instantiate (BulletCam, NormalCamera.transform.position, Quaternion.LookRotation (NormalCamera.transform.forward));
		}
	}
}
