/*
 * Counts helicopter collisions with anything not tagged Start or End. From the third such hit it
 * shows the fire effect matching GameConstants.activeHeli and reports a level fail through
 * GamePlayManager three seconds later.
 */
using UnityEngine;

public class HeliHealth : MonoBehaviour {
    public GamePlayManager gpm;
    public GameObject fire1,fire2,fire3;
    private int count;


    public void OnCollisionEnter(Collision other) {
        if (other.gameObject.tag != "Start" && other.gameObject.tag != "End") {
            // count is incremented after it is logged, so the first hit logs 0 and leaves count at
            // 1.
            Debug.Log("inside Collision: " + count++);
            if (count >= 3) {

                switch (GameConstants.activeHeli) {
                    case 1:
                        fire1.SetActive(true);
                        fire2.SetActive(false);
                        fire3.SetActive(false);
                        break;
                    case 2:
                        fire1.SetActive(false);
                        fire2.SetActive(true);
                        fire3.SetActive(false);
                        break;
                    case 3:
                        fire1.SetActive(false);
                        fire2.SetActive(false);
                        fire3.SetActive(true);
                        break;
                    default:
                        fire1.SetActive(true);
                        fire2.SetActive(false);
                        fire3.SetActive(false);
                        break;
                }

                // Each qualifying collision from the third on schedules another showFail call.
                Invoke("showFail", 3f);
            }
        }
    }

    public void showFail() {
        gpm.showLevelFailPanel(true);
    }

}
