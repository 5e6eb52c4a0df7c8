/*
 * Shows or hides its own GameObject; Start overwrites any ref_obj set in the Inspector.
 */
using UnityEngine;

public class TestLevel : MonoBehaviour {

    public GameObject ref_obj;
	// Use this for initialization
	void Start () {
        ref_obj = this.gameObject;
    }
	
    public void ActiveLevel(bool enable)
    {
        ref_obj.SetActive(enable);
    }
}
