/*
 * A dungeon's names and per-floor data: enemy lists, drops, rare ids and map entries.
 */
using UnityEngine;

//ダンジョンのデータ
public class DungeonData {
	
	public string[] name;

	public FloorData []floorData;
}

public class FloorData{

	public string[] name;

	public string[] enemy1;
	public string[] enemy2;
	public int []drop;
	public string[] rare;
	public MapData[] mapData;

}

public class MapData{

	public int map;
}
