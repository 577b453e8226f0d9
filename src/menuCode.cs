/*
 * Keypad menu that collects digit presses and opens the debug menu once exactly 0 through 9 has
 * been entered; cancel returns to the battle or settings menu instead. Each digit handler appends
 * its digit, then calls checkCode.
 */
using UnityEngine;

public class MenuCode : MonoBehaviour {

	private gmScript gmscript;
		
	/// <summary>
	/// Starts null, and appending to null gives just the digit. It is never cleared, so every press
	/// since this menu was created counts.
	/// </summary>
	private string codestr;

	// Use this for initialization
	void Start () {
		gmscript = GameObject.Find("GameManager").GetComponent<gmScript>();
	}
	
	// Update is called once per frame
	void Update () {
	}

	private void button0(){
		codestr += "0";
		checkCode();
	}
	
	private void button1(){
		codestr += "1";
		checkCode();
	}
	
	private void button2(){
		codestr += "2";
		checkCode();
	}
	
	private void button3(){
		codestr += "3";
		checkCode();
	}
	
	private void button4(){
		codestr += "4";
		checkCode();
	}
	private void button5(){
		codestr += "5";
		checkCode();
	}
	
	private void button6(){
		codestr += "6";
		checkCode();
	}
	
	private void button7(){
		codestr += "7";
		checkCode();
	}
	
	private void button8(){
		codestr += "8";
		checkCode();
	}
	
	private void button9(){
		codestr += "9";
		checkCode();
	}
	
	private void cancel(){
		gmscript.playSe("touch");
		gmscript.backWinstr();
		// Whether a battle object exists decides which menu to return to.
		if(GameObject.Find("Battle(Clone)")){
			Instantiate(gmscript.menuBattle[gmscript.systemData.buttontype]);
		}else{
			Instantiate(gmscript.menuSetting);
			
		}
		Destroy(this.gameObject);
	}
	
	private void checkCode(){
		// Whole-string match, so any extra or wrong digit keeps it from matching.
		if(codestr == "0123456789"){
			gmscript.playSe("cancel");
			Instantiate(gmscript.menuDebug);
			Destroy(this.gameObject);
		}else{
			gmscript.playSe("touch");
		}
	}


}
