using UnityEngine;

public class TimeDelete : MonoBehaviour {
	public int time;
	int count;
	
	// Use this for initialization
	void Start () {
		count = 0;
	}
	
	// Update is called once per frame
	void Update () {
		// A time of 0 means the object never expires. Otherwise it lasts time+1 updates, counted
		// in frames, not seconds.
		if(time != 0 && count > time){
			Destroy(gameObject);
			count = 0;
		}
		else{
			count++;
		}
	}
}
