/*
 * Down shows the panel and plays its down animation; Up plays up, then deactivates the object one
 * second later.
 */
using UnityEngine;

public class Panel : MonoBehaviour {
    
	public void Down() {
        // Cancels a deactivation still pending from Up, so a quick Down is not hidden afterwards.
        CancelInvoke("DesActive");
        gameObject.SetActive(true);
        GetComponent<Animator>().SetTrigger("down");
    }
    public void Up() {
        GetComponent<Animator>().SetTrigger("up");
        Invoke("DesActive", 1);
    }

    public void DesActive() {
        gameObject.SetActive(false);
    }
}
