/*
 * Static lookup tables for jobs, items, skills, dungeons, enemies and joutai entries, filled from
 * JSON text assets and queried by id or by a four-part place array. loadData must run before any
 * getter, because every lookup reads these static arrays directly. A place array holds dungeon,
 * floor and two grid coordinates. When the dungeon index is 50, the dungeon helpers answer from
 * the GameManager's player data or from fixed values instead of dungeonData. Most getters hand
 * back the shared table entries themselves; getSkillDataId returns a fresh copy.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;

public static class DataBase
{
    public static JobData[] jobData;
    public static ItemData[] itemData;
    public static SkillData[] skillData;
    public static DungeonData[] dungeonData;

    public static CharData[] enemyData;
    /// <summary>
    /// Parsed with the same DungeonData shape as dungeonData, but getDungeonEnemy reads its
    /// per-cell map values as enemy group numbers.
    /// </summary>
    public static DungeonData[] dungeonenemyData;
    public static JoutaiData[] joutaiData;
    public static void loadData()
    {
        // Each asset is loaded by name from a Resources folder and mapped as a JSON array. If an
        // asset is missing, the cast yields null, the following .text access throws, and the
        // remaining tables stay unloaded.
        TextAsset jobtext = Resources.Load("DataJob") as TextAsset;
        jobData = LitJson.JsonMapper.ToObject<JobData[]>(jobtext.text);

        TextAsset itemtext = Resources.Load("DataItem") as TextAsset;
        itemData = LitJson.JsonMapper.ToObject<ItemData[]>(itemtext.text);

        TextAsset skilltext = Resources.Load("DataSkill") as TextAsset;
        skillData = LitJson.JsonMapper.ToObject<SkillData[]>(skilltext.text);

        TextAsset dungeontext = Resources.Load("DataDungeon") as TextAsset;
        dungeonData = LitJson.JsonMapper.ToObject<DungeonData[]>(dungeontext.text);

        TextAsset enemytext = Resources.Load("DataEnemy") as TextAsset;
        enemyData = LitJson.JsonMapper.ToObject<CharData[]>(enemytext.text);

        TextAsset dungeonenemytext = Resources.Load("DataDungeonEnemy") as TextAsset;
        dungeonenemyData = LitJson.JsonMapper.ToObject<DungeonData[]>(dungeonenemytext.text);

        TextAsset joutaitext = Resources.Load("DataJoutai") as TextAsset;
        joutaiData = LitJson.JsonMapper.ToObject<JoutaiData[]>(joutaitext.text);

    }

    //指定したIDのアイテムデータを返す
    public static ItemData getItemDataId(string id)
    {
        // A linear scan returns the first item whose id matches, or null if none does. The table
        // entry itself is returned, so changes made by the caller alter the shared data.
        for (int i = 0; i < itemData.Length; i++)
        {
            if (itemData[i].id == id)
            {
                return itemData[i];
            }
        }

        return null;
    }

    public static SkillData getSkillDataId(string id)
    {
        SkillData skilldata = null;
        for (int i = 0; i < skillData.Length; i++)
        {
            if (skillData[i].id == id)
            {
                // Serialising and parsing back produces an independent SkillData, so callers can
                // modify the returned skill without touching skillData.
                string json = LitJson.JsonMapper.ToJson(skillData[i]);
                skilldata = LitJson.JsonMapper.ToObject<SkillData>(json);
                return skilldata;
            }
        }
        // Reached only when no id matched; the miss is logged and null is returned.
        if (skilldata == null)
        {
            Debug.LogError("スキルデータが見つからない Skillno:" + id);
        }

        return null;
    }

    public static string[] getDungeonName(int[] place)
    {
        gmScript gmscript = GameObject.Find("GameManager").GetComponent<gmScript>();
        // The special case is chosen from the player's current placeData, not from the place
        // argument. Otherwise the name array of dungeon place[0] is returned.
        if (gmscript.playerData.placeData[0] == 50)
        {
            return new string[] { "異次元", "Another World" };
        }
        return dungeonData[place[0]].name;
    }

    public static string[] getDungeonFloorName(int[] place)
    {
        gmScript gmscript = GameObject.Find("GameManager").GetComponent<gmScript>();
        if (gmscript.playerData.placeData[0] == 50)
        {
            // The floor label is built from ijigenlevel in both strings; for example, level 7
            // gives "Level 7" as the second entry.
            return new string[] { "レベル " + gmscript.playerData.ijigenlevel, "Level " + gmscript.playerData.ijigenlevel };
        }
        return dungeonData[place[0]].floorData[place[1]].name;
    }

    public static int getDungeonMap(int[] place)
    {
        // Cells are stored row-major, 20 per row: place[2]=3 and place[3]=5 give index 65.
        int i = place[2] * 20 + place[3];
        if (place[0] == 50)
        {

            // For dungeon 50 the map value comes from the player's ijigenmap, using the same
            // index.
            return GameObject.Find("GameManager").GetComponent<gmScript>().playerData.ijigenmap[i].map;
        }
        return dungeonData[place[0]].floorData[place[1]].mapData[i].map;
    }

    //指定したダンジョンと座標から出現する敵の配列を返す
    public static CharData[] getDungeonEnemy(int[] place, int enemytype)
    {
        int i = place[2] * 20 + place[3];
        // -1 is kept for dungeon 50, where matching uses the lv and boss fields instead of groups;
        // the value only shows up in the error log.
        int enemygroup = -1;
        if (place[0] == 50)
        {
            enemygroup = -1;
        }
            else
        {
            enemygroup = dungeonenemyData[place[0]].floorData[place[1]].mapData[i].map;
        }

        int count = 0;

        // The first pass counts matches so the result array can be sized exactly. The second pass
        // fills it using the same tests, so both passes must change together or the fill overruns
        // the array or leaves nulls at its end.
        for (int k = 0; k < enemyData.Length; k++)
        {
            bool hit = false;
            // A hit is tested once per group element. An enemy with an empty group array therefore
            // never matches, even for dungeon 50, where the test ignores the group value.
            for (int k2 = 0; k2 < enemyData[k].group.Length; k2++)
            {
                if (place[0] == 50)
                {
                    // enemytype 0 picks non-boss enemies with lv above 0, and 1 picks boss values
                    // 1 or 2. Any other value matches nothing.
                    if (enemytype == 0)
                    {
                        if (enemyData[k].lv > 0 && enemyData[k].boss == 0)
                        {
                            hit = true;
                        }
                    }
                    else if (enemytype == 1)
                    {
                        if (enemyData[k].boss == 1 || enemyData[k].boss == 2)
                        {
                            hit = true;
                        }
                    }
                }
                else
                {
                    if (enemyData[k].group[k2] == enemygroup)
                    {
                        hit = true;
                    }
                }
            }

            if (hit)
            {
                count++;
            }
        }
        CharData[] enemys = new CharData[count];
        count = 0;

        for (int k3 = 0; k3 < enemyData.Length; k3++)
        {
            bool hit = false;
            for (int k4 = 0; k4 < enemyData[k3].group.Length; k4++)
            {
                if (place[0] == 50)
                {
                    if (enemytype == 0)
                    {
                        if (enemyData[k3].lv > 0 && enemyData[k3].boss == 0)
                        {
                            hit = true;
                        }
                    }
                    else if (enemytype == 1)
                    {
                        if (enemyData[k3].boss == 1 || enemyData[k3].boss == 2)
                        {
                            hit = true;
                        }
                    }
                }
                else
                {
                    if (enemyData[k3].group[k4] == enemygroup)
                    {
                        hit = true;
                    }
                }
            }

            if (hit)
            {
                enemys[count] = enemyData[k3];
                count++;
            }


        }
        // An empty result is logged but still returned as a zero-length array, not null.
        if (enemys.Length == 0)
        {
            Debug.LogError("凶獣データなし グループ番号:" + enemygroup);
        }
        return enemys;
    }

    //指定したダンジョン、フロアで出現するドロップアイテムのIDの配列を返す
    public static int[] getDungeonDrop(int dungeon,int floor)
    {
        if (dungeon == 50)
        {
            // Dungeon 50 gets a new array of four zeros; other dungeons return the floor's own
            // drop array.
            return new int[] {0, 0, 0, 0 };
        }
        return dungeonData[dungeon].floorData[floor].drop;
    }
    //指定したダンジョン、フロアで出現するレアドロップアイテムのIDの配列を返す
    public static string[] getDungeonRareDrop(int dungeon, int floor)
    {
        if (dungeon == 50)
        {
            // Dungeon 50 has no rare drops and gets an empty array rather than null.
            return new string[] { };
        }
        return dungeonData[dungeon].floorData[floor].rare;
    }

    public static CharData getEnemyData(string id)
    {
        CharData enemydata = null;
        // The first enemy with a matching id wins; on a miss, the id is logged and null is
        // returned.
        for (int k = 0; k < enemyData.Length; k++)
        {
            if (enemyData[k].id == id)
            {
                enemydata = enemyData[k];
                break;
            }
        }
        if (enemydata == null)
        {
            Debug.LogError("該当するエネミーデータがありません:(" + id + ")");
        }
        return enemydata;
    }

    public static JoutaiData getJoutaiData(int id)
    {
        JoutaiData joutaidata = null;
        // The same first-match search, keyed by an integer id, logs the id and returns null on a
        // miss.
        for (int k = 0; k < joutaiData.Length; k++)
        {
            if (joutaiData[k].id == id)
            {
                joutaidata = joutaiData[k];
                break;
            }
        }
        if (joutaidata == null)
        {
            Debug.LogError("該当する状態異常データがありません:(" + id + ")");
        }
        return joutaidata;
    }

}
