/*
 * Draws the automap for the current dungeon floor as a 20 by 20 grid of GUITexture cells named
 * "mapA_B" and "markA_B". It also places a blinking team marker and shows the dungeon and floor
 * names. The same script sits on the window and on its teammark child. Only the object named
 * "MenuMap(Clone)" computes the layout and calls MapUpData from Start, while Update only acts on
 * "teammark". MapUpData reads the current place from the player data, picks the matching records
 * (or the ijigen lists when the dungeon id is 50), and repaints every cell, so it can be called
 * again to refresh.
 */
using UnityEngine;

public class MenuMap : MonoBehaviour {
	telretia2DScript telretia;
	gmScript gmscript;
	public GameObject mapchip;
	public Texture teamimage;
	public Texture[] mapimage1;
	public Texture[] mapimage2;
	public Texture[] markimage;
	int count;
	bool ismark;
	//--
	AutoMapData mapdata;
	/// <summary>
	/// mapdata_onetime and mapdata_mark are taken from the same automap index as mapdata, so the
	/// three records always describe the same floor.
	/// </summary>
	AutoMapData mapdata_onetime;
	AutoMapData mapdata_mark;
	/// <summary>
	/// scale comes from telretia2DScript; size is one cell's pixel step, and start_x and start_y
	/// are the grid origin, all multiplied by scale.
	/// </summary>
	float scale;
	float size;
	float start_x;
	float start_y;
	
	
	void Awake () {
		GameObject.Find("Main Camera").GetComponent<telretia2DScript>().setScaling(this.gameObject);
	}
	
	void Start () {
		telretia=GameObject.Find("Main Camera").GetComponent<telretia2DScript>();
		gmscript=GameObject.Find("GameManager").GetComponent<gmScript>();
		// Only the window object lays out and draws; child objects carrying this script do nothing
		// here and only run Update.
		if(this.gameObject.name=="MenuMap(Clone)"){
			scale=telretia.getScale();
			size=10*scale;
			start_x=100*scale;
			start_y=450*scale;
			GameObject mapchip=GameObject.Find("mapchip");
			GameObject mapchip_box=GameObject.Find("mapchip_box");
			GameObject mapmark=GameObject.Find("mapmark");
			count=0;
			MapUpData();
		}
	}
	
	public void MapUpData(){
		mapdata=null;
		mapdata_onetime=null;
		mapdata_mark=null;
		
		// Dungeon id 50 uses the ijigenautomap lists, indexed directly by cell, instead of
		// per-floor automap records. If several automap entries match the dungeon and floor, the
		// last one wins.
		if(gmscript.playerData.placeData[0]!=50){
			for(int i=0;i<gmscript.playerData.automap.Length;i++){
				if(gmscript.playerData.automap[i]!=null && gmscript.playerData.automap[i].dungeon==gmscript.playerData.placeData[0] && gmscript.playerData.automap[i].floor==gmscript.playerData.placeData[1]){
					mapdata=gmscript.playerData.automap[i];
					mapdata_onetime=gmscript.playerData.automap_onetime[i];
					mapdata_mark=gmscript.playerData.automap_mark[i];
				}	
			}
		}
		
		// Every cell is cleared before drawing, so tiles from an earlier call do not remain. The
		// cell index is row*20+column: for example, a=3 and b=7 gives 67.
		for(int a=0;a<20;a++){
			for(int b=0;b<20;b++){
				GameObject mapchip=GameObject.Find("map"+a+"_"+b);
				mapchip.transform.GetComponent<GUITexture>().texture=null;
				int cell=a*20+b;
				
				if(gmscript.playerData.placeData[0]==50){
					if(gmscript.playerData.ijigenautomap[cell]!=null){
						int map=gmscript.playerData.ijigenautomap[cell].map;
						mapchip.transform.GetComponent<GUITexture>().texture=mapimage1[map];		
					}
				}else{
					if(mapdata.maprecord[cell]!=null){
						int map=mapdata.maprecord[cell].mapchip;
						mapchip.transform.GetComponent<GUITexture>().texture=mapimage1[map];		
					}
					// A onetime record overrides the base tile with an image from mapimage2.
					if(mapdata_onetime.maprecord[cell]!=null){
						int map=mapdata_onetime.maprecord[cell].mapchip;
						mapchip.transform.GetComponent<GUITexture>().texture=mapimage2[map];		
					}
				}
				
				GameObject markchip=GameObject.Find("mark"+a+"_"+b);
				markchip.transform.GetComponent<GUITexture>().texture=null;
				cell=a*20+b;
				
				if(gmscript.playerData.placeData[0]==50){
					if(gmscript.playerData.ijigenautomap_mark[cell]!=null){
						int map=gmscript.playerData.ijigenautomap_mark[cell].map;
						markchip.transform.GetComponent<GUITexture>().texture=markimage[map];
					}
				}else{
					if(mapdata_mark.maprecord[cell]!=null){
						int map=mapdata_mark.maprecord[cell].mapchip;
						markchip.transform.GetComponent<GUITexture>().texture=markimage[map];		
					}	
				}
				
				//チェストがあったら
				bool ishave=false;
				// Chest markers are considered only when some team member has job 4, or when the
				// game manager's ismapchest flag is set.
				for(int i=0;i<gmscript.playerData.teamData.Length;i++){
					if(gmscript.playerData.teamData[i]!=null && gmscript.playerData.teamData[i].job==4){
						ishave=true;
						break;
					}	
				}
				if(ishave || gmscript.ismapchest){
					for(int i=0;i<gmscript.playerData.dungeonChest.Length;i++){
						if(gmscript.playerData.dungeonChest[i]!=null){
							int[] my=gmscript.playerData.placeData;
							int[] ch=gmscript.playerData.dungeonChest[i].place;
							
							// The chest's dungeon id must match unless the player is in id 50; its
							// floor must match and it must sit on this cell.
							if(ch[0]==my[0] || (my[0]==50)){
								if(ch[1]==my[1] && ch[2]==a && ch[3]==b){
								// The chest must be within three cells of the player on both axes:
								// with the player at row 10, rows 7 to 13 pass.
								if(ch[2]>my[2]-4 && ch[2]<my[2]+4 && ch[3]>my[3]-4 && ch[3]<my[3]+4){
								bool ishaveitem=true;
								// ishaveitem turns false as soon as any item slot is filled, so
								// markimage index 20 is drawn only for chests that still hold
								// something.
								for(int o=0;o<gmscript.playerData.dungeonChest[i].itemdata.Length;o++){
									if(gmscript.playerData.dungeonChest[i].itemdata[o]!=null){
										ishaveitem=false;
										break;
									}
								}
								if(!ishaveitem){
									markchip.transform.GetComponent<GUITexture>().texture=markimage[20];
								}
								}
								}	
							}
							
							// With ismapchest set, every chest on this floor is marked regardless
							// of distance or contents.
							if(gmscript.ismapchest){
								if(ch[0]==my[0] || (my[0]==50)){
									if(ch[1]==my[1] && ch[2]==a && ch[3]==b){
										markchip.transform.GetComponent<GUITexture>().texture=markimage[20];
									}
								}	
							}
						}
					}
				}
				
			}
		}
		//ローカル座標を取得
		GameObject teammark=transform.FindChild("teammark").gameObject;
		Rect pos=teammark.transform.GetComponent<GUITexture>().pixelInset;
		// Columns step right and rows step down from the origin: at scale 1, column 5 and row 3
		// put the marker at x 150, y 420.
		pos.x=start_x+gmscript.playerData.placeData[3]*size;
		pos.y=start_y-gmscript.playerData.placeData[2]*size;
		teammark.transform.GetComponent<GUITexture>().pixelInset=pos;
		
		//名称
		this.transform.FindChild("TextDungeon").gameObject.GetComponent<GUIText>().text=DataBase.getDungeonName(gmscript.playerData.placeData)[gmscript.systemData.language];
		// Both names come back as arrays indexed by the system language setting.
		this.transform.FindChild("TextFloor").gameObject.GetComponent<GUIText>().text=DataBase.getDungeonFloorName(gmscript.playerData.placeData)[gmscript.systemData.language];
		
	}
	
	void Update () {
		if(this.gameObject.name=="teammark"){
			// The marker switches between hidden and teamimage once count passes 10, so it
			// switches once every 12 frames.
			if(count>10){
				if(ismark){
					this.transform.GetComponent<GUITexture>().texture=null;
					ismark=false;
				}else{
					this.transform.GetComponent<GUITexture>().texture=teamimage;
					ismark=true;
				}
				count=0;	
			}else{
				count++;	
			}
		}
		
	}
}
