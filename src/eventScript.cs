using UnityEngine;

// マップオブジェクトのイベント
public class eventScript : MonoBehaviour {

	public string id;
	public int[] moveplace;

	public void getEvent(){
	}

	public void useEventItem(ItemData item){
		gmScript gmscript = GameObject.Find("GameManager").GetComponent<gmScript>();
		//ダンジョンの外では使えない
		if(gmscript.getWintop() != "Dgn"){
			gmscript.playSe("ng");
		}
	}
}
