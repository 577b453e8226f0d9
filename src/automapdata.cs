using UnityEngine;

//階層訪問データ
public class AutoMapData  {

	/// <summary>
	/// Map progress keyed by dungeon and floor number.
	/// </summary>
	public int dungeon;//★ダンジョン
	public int floor;//★現在階層

	//階全ての情報
	public MapRecord [] maprecord;//★マップデータ

}

///フロアのセルごとの情報
public class MapRecord{

	public int mapchip;
	public int mapmark;

}
