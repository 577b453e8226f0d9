using UnityEngine;

// マップオブジェクトのイベント
public class eventScript : MonoBehaviour {

	public string id;
	public int[] moveplace;

	public void getEvent(){
	}

	public void useEventItem(ItemData item){
	}
}
