using UnityEngine;

// マップオブジェクトのイベント(dgnScript.putMapObjがid、moveplaceを入れる)。メニューリストの大事なもの使用もここ
public class eventScript : MonoBehaviour {

	public string id;
	public int[] moveplace;
	gmScript gmscript;

	//マップのボス(イベントID、敵ID、勝てば増えるフラグ)
	string[] bossevent = {"enemy_snake", "enemy_slimeboss", "enemy_funkychicken", "enemy_queenbee", "enemy_trent", "enemy_roper",
		"enemy_grifin", "enemy_whale", "enemy_bag", "enemy_wyvern", "enemy_frostdragon", "enemy_tree", "enemy_dog"};
	/// <summary>
	/// Index i of bossevent, bossid and bossflg describes one boss, so the three arrays must keep
	/// the same length and order.
	/// </summary>
	string[] bossid = {"0401", "0402", "0403", "0404", "0405", "0406", "0407", "0408", "0409", "0410", "0411", "0213", "0412"};
	int[] bossflg = {12, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 13};

	//拾える大事なもの(イベントID、アイテムID、フラグ)
	string[] itemevent = {"item_pick", "item_mushiyoke", "item_rope", "item_plan", "item_wood", "item_longstick",
		"material_0", "material_1", "material_2", "material_3"};
	/// <summary>
	/// Parallel to itemevent and itemflg in the same way, so entry i of each must refer to the same
	/// item.
	/// </summary>
	string[] itemid = {"5902", "5903", "5901", "5905", "5904", "5906", "5907", "5908", "5909", "5910"};
	int[] itemflg = {50, 52, 53, 56, 57, 58, 59, 60, 61, 62};

	public void getEvent(){

		gmscript = GameObject.Find("GameManager").GetComponent<gmScript>();

		//階段
		if(id == "dungeon_step"){
			gmscript.playSe("ashioto");
			// moveplace needs at least four entries (dungeon, floor, x, y). They are copied into a
			// new array, so placeData never shares the array with moveplace.
			gmscript.playerData.placeData = new int[]{moveplace[0], moveplace[1], moveplace[2], moveplace[3]};
			reloadDungeon();
			return;
		}

		//異次元の階段(次のレベルへ)
		if(id == "ijigen_step"){
			gmscript.goIjigen(gmscript.playerData.ijigenlevel + 1, 1);
			return;
		}

		//異次元のBOSS(倒せばそこに階段が出る)
		if(id == "enemy_ijigenboss"){
			startBattle(gmscript.playerData.ijigenbosschar, -1);
			return;
		}

		//マップのBOSS
		for(int i = 0; i < bossevent.Length; i++){
			if(id == bossevent[i]){
				startBattle(new CharData[]{DataBase.getEnemyData(bossid[i])}, bossflg[i]);
				return;
			}
		}

		//宝箱: 開ける仲間を選ぶ
		if(id == "chest_red" || id == "chest_blue" || id == "chest_wood"){
			// getChest gives null when no chest of that kind sits at the current place.
			gmscript.charangechest = getChest();
			gmscript.playSe("touch");
			openList("Rmc");
			return;
		}

		//大事なものを拾う
		for(int i = 0; i < itemevent.Length; i++){
			if(id == itemevent[i]){
				ItemData item = DataBase.getItemDataId(itemid[i]);
				gmscript.playerData.addEventItem(item);
				gmscript.playerData.eventflg[itemflg[i]] = 1;
				gmscript.playSe("get");
				gmscript.setTextbox(null, item.name[gmscript.systemData.language] + DataBaseText.getText("eventitemget", gmscript.systemData.language), string.Empty, string.Empty);
				Destroy(gameObject);
				return;
			}
		}

		//看板
		if(id.StartsWith("board_") || id == "cut_tree"){
			gmscript.playSe("touch");
			gmscript.setTextbox(null, DataBaseText.getText(id + "_0", gmscript.systemData.language), DataBaseText.getText(id + "_1", gmscript.systemData.language), string.Empty);
			return;
		}

		//ショートカット: 開ける大事なものを選ばせる
		if(id == "mushi"){
			gmscript.playSe("mushi");
		}else{
			gmscript.playSe("touch");
		}
		// Any id not matched above ends here, so an unknown id also opens the key-item list.
		openList("Uei");
	}

	//リストを開く(宝箱を開ける仲間、大事なもの)
	void openList(string mode){
		// The mode is appended to the current windowMode rather than replacing it. reloadDungeon
		// sets it back to "Dgn".
		gmscript.windowMode += mode;
		gmscript.pagemax = 0;
		gmscript.page = 0;
		Instantiate(gmscript.menuList);
		Destroy(GameObject.Find("MenuDungeon(Clone)"));
	}

	//大事なものを使う: 今いる場所のショートカットに合うものなら開ける
	public void useEventItem(ItemData item){

		gmscript = GameObject.Find("GameManager").GetComponent<gmScript>();

		int[] shortcut = getShortcut(gmscript.playerData.placeData);
		// Refused when there is no shortcut at this place, when the item is not the one it wants
		// (shortcut[1] 5901 is compared as "5901"), or when its flag is already set.
		if(shortcut == null || item.id != string.Empty + shortcut[1] || gmscript.playerData.eventflg[shortcut[0]] != 0){
			gmscript.playSe("ng");
			gmscript.setTextbox(null, DataBaseText.getText("eventitemtsukaenai", gmscript.systemData.language), string.Empty, string.Empty);
			return;
		}

		gmscript.playerData.eventflg[shortcut[0]] = 1;
		//虫除けで追い払った虫を1匹つかまえる
		if(shortcut[0] == 54){
			gmscript.playerData.addEventItem(DataBase.getItemDataId("5911"));
		}
		gmscript.playSe("crash");
		reloadDungeon();
	}

	//ショートカットの場所(ダンジョン、階、x、y) → {フラグ, 開けるアイテムID}
	int[] getShortcut(int[] place){

		int d = place[0];
		int f = place[1];
		int x = place[2];
		int y = place[3];

		// The first matching place wins. Each match returns {eventflg index, item id as a number}.
		if((d == 0 && f == 0 && x == 1 && y == 18) || (d == 3 && f == 3 && x == 1 && y == 18)){return new int[]{100, 5901};}	//井戸と光: ロープ
		// The flag grows with the floor: floor 2 of dungeon 1 gives {102, 5904}, and floor 1 of
		// dungeon 4 on the next line gives 105.
		if(d == 1 && f >= 1 && x == 3 && y == 5){return new int[]{100 + f, 5904};}	//梯子1-4: 木材
		if(d == 4 && f >= 1 && x == 0 && y == 18){return new int[]{104 + f, 5904};}	//梯子5-12: 木材
		if(d == 2 && f >= 1 && x == 17 && y == 1){return new int[]{114 + f, 5906};}	//獣の穴: 長い棒
		if(d == 3 && f >= 1 && x == 9 && y == 19){return new int[]{117 + f, 5902};}	//抜け穴: つるはし
		if(d == 3 && f == 0 && x == 1 && y == 18){return new int[]{113, 5902};}	//壁の亀裂: つるはし
		if(d == 1 && f == 3 && x == 16 && y == 0){return new int[]{51, 5902};}	//塞がった入口: つるはし
		if(d == 3 && f == 0 && x == 2 && y == 15){return new int[]{55, 5905};}	//鉄塔入口: 設計図
		if(d == 2 && f == 1 && x == 19 && y == 5){return new int[]{54, 5903};}	//虫の群れ: 虫除け
		return null;
	}

	//今いる場所の宝箱
	ChestData getChest(){

		int[] place = gmscript.playerData.placeData;
		ChestData[] chests = gmscript.playerData.fixChest;
		if(id == "chest_red"){
			chests = gmscript.playerData.dungeonChest;
		}
		if(id == "chest_wood"){
			chests = new ChestData[]{gmscript.playerData.enemyChest};
		}
		//異次元の宝箱はダンジョン0として置かれる
		int placedun = place[0];
		if(placedun == 50){
			placedun = 0;
		}
		for(int i = 0; i < chests.Length; i++){
			// Entries may be null (enemyChest can be null), so each one is checked before its
			// place is read.
			if(chests[i] != null && chests[i].place[0] == placedun && chests[i].place[1] == place[1] && chests[i].place[2] == place[2] && chests[i].place[3] == place[3]){
				return chests[i];
			}
		}
		return null;
	}

	//BOSS戦(dgnScriptのエンカウント演出から)
	void startBattle(CharData[] enemys, int flg){
		GameObject.Find("Dungeon(Clone)").GetComponent<dgnScript>().setEncount(enemys, "battle_boss", flg);
		gmscript.playerData.encountcount = gmscript.getEncountrate();
		gmscript.playerData.encountmargin = 2;
		gmscript.playerData.enemyChest = null;
		Destroy(GameObject.Find("MenuDungeon(Clone)"));
	}

	//同じ場所で画面を読み込み直す(落とし穴と同じ流れ)
	void reloadDungeon(){
		// Overwrites any mode that openList appended.
		gmscript.windowMode = "Dgn";
		gmscript.ShiftScreen(
			new GameObject[]{GameObject.Find("Dungeon(Clone)"), GameObject.Find("Screen(Clone)"), GameObject.Find("Team(Clone)")},
			30,
			new GameObject[]{gmscript.dungeonPrefab, gmscript.teamPrefab},
			20,
			null,
			new GameObject[]{gmscript.menuDungeon[gmscript.systemData.buttontype]},
			0,
			null,
			new GameObject[]{GameObject.Find("MenuDungeon(Clone)"), GameObject.Find("MenuList(Clone)"), GameObject.Find("MenuCamp(Clone)")},
			false,
			true);
	}
}
