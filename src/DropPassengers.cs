/*
 * Each trigger with an object tagged DropPassengers lowers the shared on-board count, adds a
 * random cash reward to the stored total, shows it on a random label and destroys the drop point
 * so it pays once.
 */
using UnityEngine;
using UnityEngine.UI;

public class DropPassengers : MonoBehaviour {
    public Text[] AddScoreText;
    // Use this for initialization
    void Start () {
        
    }
	
	// Update is called once per frame
	void Update () {
       
    }
    void OnTriggerEnter(Collider other) {
        if (other.tag == "DropPassengers") {
            // The count never goes below zero.
            if (CustomController.PickPassengers > 0) {
                CustomController.PickPassengers --;
            }
            // Integer Random.Range excludes the upper bound, so SetScore is 1 to 4 and RandomText
            // 0 to 3; AddScoreText needs at least four entries.
            int SetScore = Random.Range(1,5);
            int RandomText = Random.Range(0,4);
            AddScoreText[RandomText].gameObject.GetComponent<Animation>().Play();
            AddScoreText[RandomText].color = Color.green;
            if (SetScore == 1) {
                PlayerPrefs.SetInt("YourTotalScore", PlayerPrefs.GetInt("YourTotalScore") + 15);
                AddScoreText[RandomText].text = "+ 15";
            } else if (SetScore == 2) {
                PlayerPrefs.SetInt("YourTotalScore", PlayerPrefs.GetInt("YourTotalScore") + 20);
                AddScoreText[RandomText].text = "+ 20";
            } else if (SetScore == 3) {
                PlayerPrefs.SetInt("YourTotalScore", PlayerPrefs.GetInt("YourTotalScore") + 25);
                AddScoreText[RandomText].text = "+ 25";
            } else if (SetScore == 4) {
                PlayerPrefs.SetInt("YourTotalScore", PlayerPrefs.GetInt("YourTotalScore") + 30);
                AddScoreText[RandomText].text = "+ 30";
            } else {
                PlayerPrefs.SetInt("YourTotalScore", PlayerPrefs.GetInt("YourTotalScore") + 30);
                AddScoreText[RandomText].text = "+ 30";
            }
            Destroy(other.gameObject);
        } 
    }
}
