/*
 * A vehicle-selection menu that keeps its state in PlayerPrefs: "vehicle" holds the chosen id (0
 * van, 1 truck, 2 pickuptruck), "Truck" and "PickUpTruck" are set to 1 once bought, and
 * "YourTotalScore" is the coin balance. The chosen vehicle is drawn at scale 1 and the others at
 * 0.8. Buying takes two steps: Truck, PickUpTruck or a lock-click method stores a price and
 * vehicle id and opens a confirm panel, then UnLock reads those fields to charge and unlock. Other
 * handlers load scenes, open popups or store a control mode.
 */
using UnityEngine;
using UnityEngine.UI;

public class VehicleSelection : MonoBehaviour {
	public GameObject setting;
	public GameObject GetFreeCoinsBg;
	public GameObject EnoughCoinsUnLockBg;
	public GameObject DoNotEnoughCoinsUnLockBg;
	public GameObject truck;
	public GameObject van;
	public GameObject pickuptruck;
	public GameObject LockTruck;
	public GameObject LockPickUpTruck;
	public Text coins;
	public Text UnLockText;
	public Text PriceText;
	/// <summary>
	/// Id of the vehicle awaiting purchase (1 or 2), written by the price-setting handlers and read
	/// by UnLock.
	/// </summary>
	int vehicle;
	/// <summary>
	/// Cost of the awaiting purchase; it stays 0 until a handler sets 5000 or 3000.
	/// </summary>
	int price;
	public AudioClip OnButtonClick;
	public AudioSource audio;

	// Use this for initialization
	void Start () 
	{
		// Any stored value other than 0 or 1 falls into the last branch, so the pickuptruck is
		// shown as chosen.
		if(PlayerPrefs.GetInt ("vehicle")==0)
		{
			van.GetComponent<RectTransform>().localScale=new Vector3(1,1,1);
			truck.GetComponent<RectTransform>().localScale=new Vector3(0.8f,0.8f,1);
			pickuptruck.GetComponent<RectTransform>().localScale=new Vector3(0.8f,0.8f,1);
		}
		else if(PlayerPrefs.GetInt("vehicle")==1)
		{
			van.GetComponent<RectTransform>().localScale=new Vector3(0.8f,0.8f,1);
			truck.GetComponent<RectTransform>().localScale=new Vector3(1,1,1);
			pickuptruck.GetComponent<RectTransform>().localScale=new Vector3(0.8f,0.8f,1);
		}
		else 
		{
			van.GetComponent<RectTransform>().localScale=new Vector3(0.8f,0.8f,1);
			truck.GetComponent<RectTransform>().localScale=new Vector3(0.8f,0.8f,1);
			pickuptruck.GetComponent<RectTransform>().localScale=new Vector3(1,1,1);
		}

		// Lock overlays are hidden only for vehicles flagged as bought; otherwise they keep their
		// state from the scene.
		if(PlayerPrefs.GetInt("Truck")==1)
		{
			LockTruck.SetActive (false);
		}

		if(PlayerPrefs.GetInt("PickUpTruck")==1)
		{
			LockPickUpTruck.SetActive (false);
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Rewritten every frame, so a deduction made in UnLock shows at once.
		coins.text = ""+ PlayerPrefs.GetInt("YourTotalScore");

		if(Input.GetKeyDown(KeyCode.Escape))
		{
			// Loads the scene whose build index is one below the current one.
			Application.LoadLevel(Application.loadedLevel-1);
		}
	}

	public void Van()
	{
		PlayerPrefs.SetInt ("vehicle",0);
		van.GetComponent<RectTransform>().localScale=new Vector3(1,1,1);
		truck.GetComponent<RectTransform>().localScale=new Vector3(0.8f,0.8f,1);
		pickuptruck.GetComponent<RectTransform>().localScale=new Vector3(0.8f,0.8f,1);
	}

	public void Truck()
	{
		// A locked truck only opens a confirm panel priced at 5000; the choice in "vehicle" is
		// unchanged until UnLock succeeds.
		if(PlayerPrefs.GetInt("Truck")!=1)
		{
			price=5000;
			vehicle=1;
			if(PlayerPrefs.GetInt("YourTotalScore") >= price)
			{
				EnoughCoinsUnLockBg.SetActive(true);
			}
			else
			{
				DoNotEnoughCoinsUnLockBg.SetActive(true);
			}
		}
		else
		{
			PlayerPrefs.SetInt ("vehicle",1);
			van.GetComponent<RectTransform>().localScale=new Vector3(0.8f,0.8f,1);
			truck.GetComponent<RectTransform>().localScale=new Vector3(1,1,1);
			pickuptruck.GetComponent<RectTransform>().localScale=new Vector3(0.8f,0.8f,1);
		}
	}

	public void PickUpTruck()
	{
		if(PlayerPrefs.GetInt("PickUpTruck")!=1)
		{
			price=3000;
			vehicle=2;
			if(PlayerPrefs.GetInt("YourTotalScore") >= price)
			{
				EnoughCoinsUnLockBg.SetActive(true);
			}
			else
			{
				DoNotEnoughCoinsUnLockBg.SetActive(true);
			}
		}
		else
		{
			PlayerPrefs.SetInt ("vehicle",2);
			van.GetComponent<RectTransform>().localScale=new Vector3(0.8f,0.8f,1);
			truck.GetComponent<RectTransform>().localScale=new Vector3(0.8f,0.8f,1);
			pickuptruck.GetComponent<RectTransform>().localScale=new Vector3(1,1,1);
		}
	}

	/// <summary>
	/// Next loads build index 2 and Back loads index 0.
	/// </summary>
	public void Next()
	{
		audio.PlayOneShot (OnButtonClick);
		Application.LoadLevel (2);
	}

	public void Back()
	{
		audio.PlayOneShot (OnButtonClick);
		Application.LoadLevel (0);
	}

	public void Setting() 
	{
		audio.PlayOneShot (OnButtonClick);
		setting.SetActive (true);
	}

	public void GetCoins() 
	{
		audio.PlayOneShot (OnButtonClick);
		GetFreeCoinsBg.SetActive (true);
	}

	public void UnLock() 
	{
		audio.PlayOneShot (OnButtonClick);
		// The balance is read again at confirm time; with 6000 coins, buying the truck at 5000
		// leaves 1000.
		if(PlayerPrefs.GetInt("YourTotalScore") >= price)
		{
			Debug.Log ("you have enough Coins to buy this");
			PlayerPrefs.SetInt("YourTotalScore", PlayerPrefs.GetInt("YourTotalScore") - price);
			// Any vehicle id other than 2 unlocks the truck.
			if(vehicle == 2)
			{
				PlayerPrefs.SetInt("PickUpTruck",1);
				LockPickUpTruck.SetActive (false);
				van.GetComponent<RectTransform>().localScale=new Vector3(0.8f,0.8f,1);
				truck.GetComponent<RectTransform>().localScale=new Vector3(0.8f,0.8f,1);
				pickuptruck.GetComponent<RectTransform>().localScale=new Vector3(1,1,1);
			}
			else
			{
				PlayerPrefs.SetInt("Truck",1);
				LockTruck.SetActive (false);
				van.GetComponent<RectTransform>().localScale=new Vector3(0.8f,0.8f,1);
				truck.GetComponent<RectTransform>().localScale=new Vector3(1,1,1);
				pickuptruck.GetComponent<RectTransform>().localScale=new Vector3(0.8f,0.8f,1);
			}
			// Selects the vehicle just bought, matching the scales set above.
			PlayerPrefs.SetInt ("vehicle",vehicle);
			EnoughCoinsUnLockBg.SetActive (false);
		}
		else
		{
			Debug.Log ("you have not enough Coins");
			// On failure both panels close and nothing is charged.
			EnoughCoinsUnLockBg.SetActive (false);
			DoNotEnoughCoinsUnLockBg.SetActive (false);
		}
	}

	/// <summary>
	/// Closes all three popups whichever one is open.
	/// </summary>
	public void Cross() 
	{
		audio.PlayOneShot (OnButtonClick);
		GetFreeCoinsBg.SetActive (false);
		EnoughCoinsUnLockBg.SetActive (false);
		DoNotEnoughCoinsUnLockBg.SetActive (false);
	}

	/// <summary>
	/// Same flow as the locked branch of PickUpTruck, but it plays the click and does not check the
	/// bought flag first.
	/// </summary>
	public void ClickOnPickUpLock()  
	{
		audio.PlayOneShot (OnButtonClick);
		price = 3000;
		vehicle=2;
		if(PlayerPrefs.GetInt("YourTotalScore") >= price)
		{
			EnoughCoinsUnLockBg.SetActive (true);
		}
		else
		{
			DoNotEnoughCoinsUnLockBg.SetActive (true);
		}
	}

	public void ClickOnTruckLock() 
	{
		audio.PlayOneShot (OnButtonClick);
		price = 5000;
		vehicle=1;
		if(PlayerPrefs.GetInt("YourTotalScore") >= price)
		{
			EnoughCoinsUnLockBg.SetActive (true);
		}
		else
		{
			DoNotEnoughCoinsUnLockBg.SetActive (true);
		}
	}

	public void GetFreeCoin() 
	{
		audio.PlayOneShot (OnButtonClick);
		GetFreeCoinsBg.SetActive (false);
	}

	public void Steering() 
	{
		audio.PlayOneShot (OnButtonClick);
		// The "setting" key holds 2 for Steering, 1 for Accelerometer and 0 for LeftRight; each
		// also closes the settings panel.
		PlayerPrefs.SetInt("setting",2);
		setting.SetActive (false);
	}

	public void Accelerometer() 
	{
		audio.PlayOneShot (OnButtonClick);
		PlayerPrefs.SetInt("setting",1);
		setting.SetActive (false);
	}

	public void LeftRight() 
	{
		audio.PlayOneShot (OnButtonClick);
		PlayerPrefs.SetInt("setting",0);
		setting.SetActive (false);
	}
}
