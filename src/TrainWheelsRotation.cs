/*
 * Spins its object about local X at speed degrees per second, stepped in physics updates.
 */
using UnityEngine;

public class TrainWheelsRotation : MonoBehaviour {

    public float speed;
	// Use this for initialization
	void Start () {
	
	}
	
	void FixedUpdate () {
        transform.Rotate(Vector3.right * Time.deltaTime * speed,Space.Self);
	}
}
