/*
 * Holds one player's progress and inventory as public fields. initData builds the inventory,
 * character, map and chest arrays at fixed sizes, and fills the fixed chests from the DataChest
 * JSON resource through LitJson and the item database. Items sit in itemData and kinkoData, each
 * found by a bag string: addItemData picks a bag number unused in either array, and the lookup and
 * delete methods match on that string. Money changes go through changeMoney, which clamps. The
 * item methods index itemData and kinkoData directly, so those arrays must exist, as initData
 * creates them, before any call.
 */
using UnityEngine;
using LitJson;

// プレイヤーデータクラス
public class PlayerData
{
    public int tutorial;									// チュートリアルの進行度（1以上なら通過）
    public int money;                                       // 所持金
    public int[] eventflg;                                  // イベントフラグ格納用 
                                                            // プレイヤーのキャラデータ
    public int charnum;                                     // キャラデータ数
    /// <summary>
    /// initData gives this 150 slots; getCharDataId scans it by id, skipping empty slots.
    /// </summary>
    public CharData[] charData;                             // キャラのデータ
                                                            // チーム編成
    public CharData[] teamData;                             // チーム
    public CharData[] petData;                              // ペット
    public CharData[] enemyData;                            // 敵データ

    /// <summary>
    /// Each non-null entry carries a bag string that addItemData keeps distinct from every bag in
    /// kinkoData as well.
    /// </summary>
    public ItemData[] itemData;
    public ItemData[] kinkoData;							// 金庫
    public ItemData[] eventitemData;						// イベント用アイテム

    /// <summary>
    /// All three automap arrays share one index, the counter initData advances over each floor of
    /// each dungeon in turn.
    /// </summary>
    public AutoMapData[] automap;							// ダンジョンマップ
    public AutoMapData[] automap_onetime;					// ワンタイム記録用
    public AutoMapData[] automap_mark;						// マーク

    //異次元
    public CharData[] ijigenbosschar;						//異次元での最新ボスパーティ
    public MapData[] ijigenmap;								//異次元の現在のマップ
    public MapData[] ijigenautomap;							//異次元内のマップ
    public MapData[] ijigenautomap_mark;					//異次元内のマップマーカー
    public int[] ijigenstep;
    public int ijigenlevel;									//異次元階数
    public int ijigenmaxlevel;								//異次元挑戦最高記録
    public int ijigenmovelevel;								//異次元を進めるための数値
    public bool ijigenboss;									//異次元ボス出現フラグ
    public int ijigencomplete;								//異次元をクリアしたかどうかのフラグ

    // ジョブ開花のフラグ
    public bool[] jobkaihou;

    public int upChestrate;		//宝箱出現率アップ		
    public int upDroprate;		//ドロップ率アップ
    public int downEncount;		//エンカウント率ダウン

    // 宝箱格納用
    public ChestData[] dungeonChest;

    // 固定宝箱格納用
    public ChestData[] fixChest;

    //敵宝箱格納用
    public ChestData enemyChest;

    //ここからセーブデータではなく起動毎
    //場所格納用
    public int[] placeData;

    //エンカウント数
    public int encountcount;
    //エンカウントマージメン
    public int encountmargin;

    //果樹園用パラメータ
    public int zonestatus;

    //カリゴやセーブ可能
    public bool karigoya;

    //宝箱開封時の敵の数
    public int escapenum;

    //自動マッピングのあり、なし
    public bool isautomap;

    //チートデバック用
    public bool ischeat;
    //起動時エラーで使うために一応初期化
    public void initData()
    {
        //チュートリアル
        tutorial = 1;
        // 所持金
        money = 99999999;

        // イベントフラグ
        eventflg = new int[300];
        for (int i = 0; i < eventflg.Length; i++)
        {
            eventflg[i] = 0;
        }

        // キャラ関連
        charnum = 0;
        charData = new CharData[150];

        // アイテム関連
        itemData = new ItemData[100];
        kinkoData = new ItemData[100];
        eventitemData = new ItemData[100];

        // チーム関連
        teamData = new CharData[4];
        petData = new CharData[4];
        // 敵関連
        enemyData = new CharData[5];

        placeData = new int[4] { -1, 0, 0, 0 };

        // 固定宝箱
        fixChest = new ChestData[300];
        // The parsed JSON array fills fixChest by matching index, starting at 0.
        TextAsset jsonchestdata = Resources.Load("DataChest") as TextAsset;
        ChestData[] fixchestdata = JsonMapper.ToObject<ChestData[]>(jsonchestdata.text);

        for (int i = 0; i < fixchestdata.Length; i++)
        {
            if (fixChest[i] == null)
            {
                fixChest[i] = fixchestdata[i];
                // itemdata runs parallel to itemid; an id of "0000" leaves its slot null, any
                // other gets a copy of the database item with jg set to 0.
                fixChest[i].itemdata = new ItemData[fixChest[i].itemid.Length];
                for (int j = 0; j < fixChest[i].itemid.Length; j++)
                {
                    if (fixChest[i].itemid[j] != "0000")
                    {
                        fixChest[i].itemdata[j] = DataBase.getItemDataId(fixChest[i].itemid[j]).getClone();
                        fixChest[i].itemdata[j].jg = 0;
                    }
                }
            }
        }

        // マップ関連
        automap = new AutoMapData[100];
        automap_onetime = new AutoMapData[100];
        automap_mark = new AutoMapData[100];

        // p flattens dungeon and floor: with 3 floors in dungeon 0, those take 0 to 2 and dungeon
        // 1's first floor takes 3.
        int p = 0;
        for (int i = 0; i < DataBase.dungeonData.Length; i++)
        {
            for (int j = 0; j < DataBase.dungeonData[i].floorData.Length; j++)
            {
                // Each entry records its dungeon and floor and gets 400 map records, the same
                // count as the 20 by 20 grid CreateMap builds.
                if (automap[p] == null)
                {
                    automap[p] = new AutoMapData();
                    automap[p].dungeon = i;
                    automap[p].floor = j;
                    automap[p].maprecord = new MapRecord[400];
                }

                if (automap_onetime[p] == null)
                {
                    automap_onetime[p] = new AutoMapData();
                    automap_onetime[p].dungeon = i;
                    automap_onetime[p].floor = j;
                    automap_onetime[p].maprecord = new MapRecord[400];
                }

                if (automap_mark[p] == null)
                {
                    automap_mark[p] = new AutoMapData();
                    automap_mark[p].dungeon = i;
                    automap_mark[p].floor = j;
                    automap_mark[p].maprecord = new MapRecord[400];
                }

                p++;
            }
        }

        // ジョブ開花
        jobkaihou = new bool[30];
        // Only the first 9 of the 30 job flags start as true.
        for (int i = 0; i < 9; i++)
        {
            jobkaihou[i] = true;
        }


        // 宝箱出現率アップ	初期値
        upChestrate = 0;
        // ドロップ率アップ	初期値
        upDroprate = 0;
        // エンカウント率ダウン 初期値
        downEncount = 0;
        // エンカウント数
        encountcount = 0;
        // エンカウントマージン
        encountmargin = 2;
        // 果樹園
        zonestatus = 0;

        // The bag starts empty, so these four items get bags "0" to "3" in slots 0 to 3.
        addItemData(DataBase.getItemDataId("0000"));
        addItemData(DataBase.getItemDataId("0001"));
        addItemData(DataBase.getItemDataId("0002"));
        addItemData(DataBase.getItemDataId("0003"));

        //カリゴヤセーブ
        karigoya = true;

        //宝箱救出
        escapenum = 0;

        //自動マッピング
        isautomap = false;

        //チートデバック
        ischeat = false;
    }
    // 所持金の取得
    public int getMoney()
    {
        return money;
    }
    // 所持金の設定
    public void setMoney(int gold)
    {
        money = gold;

    }
    // 所持金の増減
    public void changeMoney(int gold)
    {
        money += gold;

        // The total is clamped to 0 through 99999999; with 100 held, changeMoney(-250) leaves 0.
        if (money < 0)
        {
            money = 0;
        }
        if (money > 99999999)
        {
            money = 99999999;
        }
    }
    // id からキャラの取得
    public CharData getCharDataId(string id)
    {
        for (int i = 0; i < charData.Length; i++)
        {
            if (charData[i] != null && charData[i].id == id)
            {
                return charData[i];
            }
        }
        return null;
    }
    // アイテム追加
    public void addItemData(ItemData itemdata)
    {
        // カバン確認
        int n = 0;
        // Each pass bumps n whenever an item in either array already holds bag n, and passes
        // repeat until one finds no match, so n ends on a number no item uses. With bags "1" and
        // "0" in that order, the first pass leaves n at 1, the second reaches 2, and the third
        // breaks.
        while (true)
        {
            bool taken = false;
            for (int i = 0; i < itemData.Length; i++)
            {
                if (itemData[i] != null)
                {
                    if (itemData[i].bag == "" + n)
                    {
                        n++;
                        taken = true;
                    }
                }
            }
            for (int i = 0; i < kinkoData.Length; i++)
            {
                if (kinkoData[i] != null) {
                    if (kinkoData[i].bag == "" + n)
                    {
                        n++;
                        taken = true;
                    }
                }       
            }
            if (!taken) break;
        }

        // 未使用スペースに格納
        int space = getItemSpace();
        // Stores the result of getClone in the first empty slot, not the passed object, and gives
        // it bag n.
        itemData[space] = itemdata.getClone();
        itemData[space].bag = "" + n;
    }
    // アイテム追加
    public void addEventItem(ItemData itemdata)
    {
        // Takes the first empty slot; if all 100 are filled, the item is not added.
        for (int i = 0; i < eventitemData.Length; i++)
        {
            if (eventitemData[i] == null)
            {
                eventitemData[i] = itemdata.getClone();
                break;
            }
        }
    }
    // アイテム削除
    public void delItemData(string bag)
    {
        // Clears only the first slot whose bag matches.
        for (int i = 0; i < itemData.Length; i++)
        {
            if (itemData[i] != null && itemData[i].bag == "" + bag)
            {
                itemData[i] = null;
                break;
            }
        }
    }
    // アイテムのスペース確認
    public int getItemSpace()
    {
        // Returns the first empty index, or -1 when all 100 slots are filled.
        for (int i = 0; i < itemData.Length; i++)
        {
            if (itemData[i] == null)
            {
                return i;
            }
        }
        return -1;
    }
    // bag からアイテムの取得
    public ItemData getItemDataId(string bag)
    {
        for (int i = 0; i < itemData.Length; i++)
        {
            if (itemData[i] != null)
            {
                if (itemData[i].bag == bag)
                {
                    return itemData[i];
                }
            }
        }
        return null;
    }
    // アイテム持ち数を取得 
    public int getItemNum()
    {
        int count = 0;
        for (int i = 0; i < itemData.Length; i++)
        {
            if (itemData[i] != null)
            {
                count++;
            }
        }
        // Four is subtracted, matching the four starting items initData adds; with six items held
        // this returns 2.
        return count - 4;
    }

    //チーム所持アイテムあまりスロット数
    public int getTeamItemRemitNum()
    {
        // A member with job 2 adds 30 slots and any other member adds 15; one of each gives 45.
        // Empty team slots add nothing.
        int slots = 0;
        for (int i = 0; i < teamData.Length; i++)
        {
            if (teamData[i] != null)
            {
                if (teamData[i].job == 2)
                {
                    slots += 30;
                }
                else
                {
                    slots += 15;
                }
            }
        }
        return slots;
    }

    // bag からアイテムの取得
    public ItemData getKinkoDataId(string bag)
    {
        // Same bag match as getItemDataId, but over kinkoData.
        for (int i = 0; i < kinkoData.Length; i++)
        {
            if (kinkoData[i] != null && kinkoData[i].bag == bag)
            {
                return kinkoData[i];
            }
        }
        return null;
    }
    public void delKinkoData(string bag)
    {
        // Clears only the first kinkoData slot whose bag matches.
        for (int i = 0; i < kinkoData.Length; i++)
        {
            if (kinkoData[i] != null && kinkoData[i].bag == "" + bag)
            {
                kinkoData[i] = null;
                break;
            }
        }
    }
}
