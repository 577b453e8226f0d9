/*
 * Handles the answer to a review request: either choice records it in systemData.review, saves
 * both data sets and returns to the town menu.
 */
using UnityEngine;

public class MenuReview : MonoBehaviour {
	gmScript gmscript;
	
	
	// Use this for initialization
	void Start () {
		gmscript=GameObject.Find("GameManager").GetComponent<gmScript>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void button_okreview(){
		gmscript.playSe("get");
		
		// The store page opened depends on the operating system string. Other systems open nothing
		// but still receive the reward.
		if(SystemInfo.operatingSystem.Contains("Android")){
			//Android
			Application.OpenURL("https://play.google.com/store/apps/details?id=YOUR_ANDROID_APP_ID");
		}
		if(SystemInfo.operatingSystem.Contains("iPhone") || SystemInfo.operatingSystem.Contains("iPad")){
			//iPhone
			Application.OpenURL("https://itunes.apple.com/jp/app/idYOUR_IOS_APP_ID?mt=8");
		}
		
		// Accepting stores 1 and grants item 8000, re-sorting the item list before both saves.
		gmscript.systemData.review=1;
		gmscript.playerData.addItemData(DataBase.getItemDataId("8000"));
		gmscript.sortItemData(gmscript.playerData.itemData);
		gmscript.SavePlayerdata();
		gmscript.SaveSystemdata();
		
		Object.Instantiate(gmscript.menuTown);
		Destroy(this.gameObject);
		
	}
	
	public void button_noreview(){
		gmscript.playSe("touch");
		// Declining stores 2, so the two answers stay distinguishable in the saved system data.
		gmscript.systemData.review=2;
		gmscript.SavePlayerdata();
		gmscript.SaveSystemdata();
		
		Object.Instantiate(gmscript.menuTown);
		Destroy(this.gameObject);
	}
	
}
