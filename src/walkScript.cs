using UnityEngine;

// パーティの歩くキャラ（WalkChar0〜3）。向きと歩きを自分の絵で見せる。位置はdgnScriptが動かす
public class walkScript : MonoBehaviour {

	public enum WALK_TYPE { UP, RIGHT, DOWN, LEFT }

	// 向きごとに2枚ずつ（上・右・下・左の順）
	public Sprite[] walkimage;
	public WALK_TYPE walktype;
	public int speed = 1;
	int frame;
	int count;

	// Use this for initialization
	void Start () {
		showWalk();
	}

	// Update is called once per frame
	void Update () {
		if(speed == 0){
			return;
		}
		count++;
		if(count >= 15){
			count = 0;
			frame = 1 - frame;
			showWalk();
		}
	}

	// 向きを変える
	public void turnWalk(WALK_TYPE type){
		walktype = type;
		showWalk();
	}

	// 0上 1右 2下 3左
	public void turnWalk(int type){
		turnWalk((WALK_TYPE)type);
	}

	// 0でとまる、1で歩く
	public void setSpeed(int s){
		speed = s;
		frame = 0;
		showWalk();
	}

	void showWalk(){
		int no = (int)walktype * 2 + frame;
		if(no < walkimage.Length){
			GetComponent<SpriteRenderer>().sprite = walkimage[no];
		}
	}
}
