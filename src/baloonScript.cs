/*
 * Shows a balloon for a character that cycles through its active status icons and opens a status
 * menu when tapped. Every 60 frames it moves no to the next index whose getStatus is nonzero and
 * shows icon[no], skipping index 0 when it wraps. A click on any object whose name contains
 * "baloon" spawns menuIjou, sends it that balloon's chardata and blocks further commands.
 */
using UnityEngine;
using DG.Tweening;   // Transform系エクステンドメソッド

public class baloonScript : MonoBehaviour {
	telretia2DScript telretia;
	gmScript gmscript;
	public GameObject menuIjou;
	public Sprite[] icon;
	
	public CharData chardata;
	int no;
	int count;
	
	// Use this for initialization
	void Start () {
		telretia = GameObject.Find("Main Camera").GetComponent<telretia2DScript>();
		gmscript = GameObject.Find("GameManager").GetComponent<gmScript>();
		no = 1;
		// count starts at 60, so the first icon is set on the first frame.
		count = 60;
	}
	
	// Update is called once per frame
	void Update () {
		if(chardata != null){
		}
		
		if(Input.GetMouseButtonDown(0) && gmscript.isCommand){
			Vector2 targetPos = (Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition);
			Collider2D col = Physics2D.OverlapPoint(targetPos);
			if (col){
				string name = col.gameObject.name.ToString();
				if(name.IndexOf("baloon") != -1){
					GameObject menu = Instantiate(menuIjou);
					menu.SendMessage("showIjou", col.GetComponent<baloonScript>().chardata);
					
					gmscript.isCommand = false;
				}
			}
		}
		
		// 街アイコン画像切り替え
		if(count < 60){
			count++;
		}else{
			bool isloop = true;
			do{
				if(chardata.getStatus(no) != 0){
					transform.FindChild("icon").GetComponent<SpriteRenderer>().sprite = icon[no];
					isloop = false;
				}
				no++;
				if(no >= chardata.status.Length) no = 1;
			}while(isloop);
			count = 0;
		}
	}
}
