/*
 * Runs the game shell: it loads and saves system and player data as JSON in PlayerPrefs, plays
 * sound effects and music, and spawns menu prefabs. It also tracks the current screen as a string
 * of three-letter codes in windowMode. Screen changes go through ShiftScreen, which only stores
 * its arguments; Update then steps them frame by frame, growing the BackFeed object, destroying
 * old screens and spawning new ones in up to two waits. Item and skill use checks the item, then
 * either opens a target list or hands UseSkillData arrays to a useScript on a spawned skill
 * prefab. goIjigen builds a random floor of the dungeon whose place id is 50 and enters it through
 * the same ShiftScreen path.
 */
using UnityEngine;
using System;
using LitJson;
using UnityEngine.UI;
using NendUnityPlugin.AD;


public class gmScript : MonoBehaviour {

    public Text logtext;
    /// <summary>
    /// Ten-entry message history filled by DebugLog, newest at index 0; it is allocated in Start,
    /// so DebugLog and playSe can only be called after Start.
    /// </summary>
    public string[] log;
    public string gameVersion;
    /// <summary>
    /// Set by LoadSystemdata: true only when no "systemdata" string was stored, which makes Start
    /// open the language menu.
    /// </summary>
    public bool isnewgame;
    public int langage;
    public SystemData systemData;
    public PlayerData playerData;
    public GameObject loading;
    public GameObject[] tutorial_arrow;
    public GameObject arrow;
    public GameObject tutorialmark;
    public int ischecktouch;
    /// <summary>
    /// Fetched from this same GameObject in Start; skill execution instead uses the useScript on
    /// each spawned skillPrefab.
    /// </summary>
    useScript usescript;
    public GameObject adinn;

    public GameObject debugPrefab;
    public GameObject titlePrefab;
    public GameObject townPrefab;
    public GameObject dungeonPrefab;
    public GameObject teamPrefab;
    public GameObject battlePrefab;
    public GameObject endingPrefab;
    public GameObject reviewPrefab;
    public GameObject menuTown;
    public GameObject menuGuild;
    public GameObject menuInn;
    public GameObject menuClinic;
    public GameObject menuShop;
    public GameObject menuItem;
    public GameObject menuName;
    public GameObject menuJob;
    public GameObject menuList;
    public GameObject menuChar;
    public GameObject menuEntrance;
    public GameObject menuTeam;
    public GameObject[] menuDungeon;
    public GameObject menuCamp;
    public GameObject[] menuMap;
    public GameObject menuChest;
    public GameObject menuSetting;
    public GameObject[] menuBattle;
    public GameObject menuEnemy;
    public GameObject menuResearch;
    public GameObject menuLanguage;
    public GameObject[] logo_title;
    public GameObject logo_start;
    public GameObject menuCoad;
    public GameObject menuDebug;
    public int cheattouch;
    public GameObject winText;
    public GameObject skillPrefab;
    public GameObject alert;
    public bool isCommand;
    public Texture[] iconjob_m;
    public Texture[] iconjob_f;
    public Texture[] iconjobs;
    public Texture[] iconskill;
    public Texture[] iconijou;
    public Texture[] iconpos;
    public Texture[] iconequip;
    public Texture[] iconatri;

    GameObject se;
    public AudioClip seStart;
    public AudioClip seTouch;
    public AudioClip seMoney;
    public AudioClip seNg;
    public AudioClip seLvup;
    public AudioClip seMove;
    public AudioClip seDump;
    public AudioClip seJudg;
    public AudioClip seOpen;
    public AudioClip seUnlock;
    public AudioClip seEquip;
    public AudioClip seEncount;
    public AudioClip seModify;
    public AudioClip seCancel;
    public AudioClip seCheat;
    public AudioClip seGet;
    public AudioClip seCrash;
    public AudioClip seMushi;
    public AudioClip seAlertBoss;
    public AudioClip seChestok;
    public AudioClip seChestng;
    public AudioClip seFall;
    public AudioClip seTeleport;
    public AudioClip seAshioto;
    public AudioClip seBossvoice;

    public int gameMode;

    /// <summary>
    /// Screen path built from three-letter codes appended in order, e.g. "DgnCmpSuc"; getWintop,
    /// getWinstr and getCallstr read codes from it, and backWinstr pops the last one.
    /// </summary>
    public string windowMode;
    public int page;
    public int pagemax;
    public string category;
    public int infocategory;
    /// <summary>
    /// Selection ids shared between menus; selectItem reads selectcharid, where "-1" means the
    /// enemy entry "9999" from DataBase.
    /// </summary>
    public string selectid;
    public string selectcharid;
    public string selectequipid;
    public string selectitemid;
    public string selectskillid;
    public string selectmodifiid;
    /// <summary>
    /// When lvupmode is on, either flag makes the transition show the level-up list instead of
    /// showscreen1.
    /// </summary>
    public bool lvupchar1;
    public bool lvupchar2;
    public string charname;
    public int charsex;
    public int charjob;
    public int[] move0,move1,move2,move3;
    /// <summary>
    /// Base tuning values, all reset in Start; the get methods below scale them by PlayerData
    /// bonuses and the full-drop flags.
    /// </summary>
    public int encountrate;
    public int isencount;
    public int chestnum_max;
    public int chestnum_min;
    public int droprate;
    public int rarerate;
    public bool isauto;
    public ChestData charangechest;
    public CharData judgman;
    public CharData removeman;
    public bool isallsell;
    public bool isfree;
    public bool ismapchest;
    public bool isdropfull;
    public bool israredropfull;
    /// <summary>
    /// Title countdown: Update counts frames while istitle is true and calls DataBase.loadData
    /// once.
    /// </summary>
    bool istitle;
    int counttitle;

    /// <summary>
    /// Spawned on every fourth level-up transition in place of the interstitial; see the adsnum
    /// counter in Update.
    /// </summary>
    [SerializeField]GameObject myadsobj;

	// Use this for initialization
    void Awake () {
        
    }
	/// <summary>
	/// The order matters: LoadSystemdata must run before the SE mute line reads systemData.sound,
	/// and it sets isnewgame, which decides whether the language menu is spawned.
	/// </summary>
	void Start () {     
        //インタースティシャル広告ロード
        NendAdInterstitial.Instance.Load("YOUR_NEND_API_KEY", "YOUR_NEND_SPOT_ID");
        //フレームレート60固定
        Application.targetFrameRate = 60;

        //ログ初期化
        log = new String[10];

        //セーブデータ送受信
        LoadSystemdata();

        //SEの音量をセット
        se = this.gameObject.transform.FindChild("SE").gameObject;
        // The mute flag is copied straight from systemData.sound, so a true value silences every
        // effect that playSe starts through this source.
        se.GetComponent<AudioSource>().mute = systemData.sound;
       

        ischecktouch = 0;

        istitle = true;
        counttitle = 0;
        windowMode = "Ttl";
        Instantiate(titlePrefab);
        // On a first launch the language menu is spawned on top of the title screen and the
        // loading object.
        if (isnewgame) Instantiate(menuLanguage);   // 初回起動は言語選択
        Instantiate(loading);

        // Cached here, after the title objects are spawned; Start itself does not use it.
        usescript = this.gameObject.GetComponent<useScript>();

        //表示系メモリの初期化
        isCommand = true;
        // Defaults used by the rate getters: 20 for encounters, 5 to 7 chests, 10 for drops and 1
        // for rare drops, with every cheat flag off.
        isauto = false;
        encountrate = 20;
        isencount = 0;
        chestnum_max = 7;
        chestnum_min = 5;
        droprate = 10;
        rarerate = 1;
        cheattouch = 0;
        isallsell = false;
        isfree = false;
        ismapchest = false;
        isdropfull = false;
        israredropfull = false;
	}

    /// <summary>
    /// Transition state copied from ShiftScreen and read by Update on later frames; the names
    /// shadow the ShiftScreen parameters, which is why the assignments use this.
    /// </summary>
    GameObject[] delscreen;
    GameObject[] showscreen1;
    GameObject[] showscreen2;
    /// <summary>
    /// Frame counter shared by every transition phase and reset to 0 whenever the phase changes.
    /// </summary>
    int movecount;
    int movetime;
    int waittime1;
    int waittime2;
    string bgm1;
    string bgm2;
    bool lvupmode;
    bool isautosave;

    /// <summary>
    /// Schedules a screen change. delobj is destroyed at once, while delscreen is only destroyed
    /// after the zoom of move frames ends. Then showscreen1 appears after wait1 frames, and
    /// showscreen2, if it is not null, after wait2 more. Each BGM name plays when its group appears
    /// unless it is null.
    /// </summary>
    public void ShiftScreen(GameObject[] delscreen ,int move ,GameObject[] showscreen1, int wait1,string bgm1,GameObject[] showscreen2, int wait2 ,string bgm2 ,GameObject[] delobj,bool lvup,bool isautosave )
    {
        // Any open dungeon map is removed before the transition begins, so it never stays on
        // screen over the new one.
        if (GameObject.Find("MenuMap(Clone)") != null)
        {//マップの後始末
            Destroy(GameObject.Find("MenuMap(Clone)"));
        }

            // Only stores the arguments; nothing visible happens until the next Update, because
            // setting shiftmode to 1 is what starts the sequence.
            this.delscreen = delscreen;
            this.movetime = move;
            this.showscreen1 = showscreen1;
            this.waittime1 = wait1;
            this.showscreen2 = showscreen2;
            this.waittime2 = wait2;
            
            this.bgm1 = bgm1;
            this.bgm2 = bgm2;

            // Objects in delobj disappear immediately, before the zoom, unlike delscreen, which
            // stays visible during it.
            if (delobj != null)
            {
                for (int j = 0; j < delobj.Length; j++)
                {
                    Destroy(delobj[j]);
                }
            }

            // lvup turns on the ad logic and the level-up list in Update; isautosave makes Update
            // call SavePlayerdata when the first group appears.
            this.lvupmode = lvup;
            this.isautosave = isautosave;

            // Restarting movecount and setting shiftmode to 1 also cancels any transition still in
            // progress.
            movecount = 0;
            shiftmode = 1;
    }


    /// <summary>
    /// Transition phase: 0 idle, 1 zooming BackFeed, 2 waiting for the first group, 3 waiting for
    /// the second group.
    /// </summary>
    int shiftmode;


	// Update is called once per frame
	void Update () {
        // The counter reaches 61 after 61 frames, and the next frame loads the database, so
        // loadData runs on the 62nd Update, about one second at the fixed 60 fps.
        if (istitle)
        {
            if (counttitle > 60)
            {
                DataBase.loadData();
                istitle = false;
                counttitle = 0;
            }
            else
            {
                counttitle++;
            }

        }

        // Phases are checked in order in one Update, so a phase change made in an earlier block is
        // acted on by the later block in the same frame.
        if (shiftmode == 1)
        {
            // Each frame adds movetime/600 to BackFeed's x and y scale. With movetime 30 that is
            // 0.05 per frame, or 1.5 in total after 30 frames.
            if (movecount < movetime)
            {
                Vector3 tempscale = GameObject.Find("BackFeed").transform.localScale;
                tempscale.x += movetime / 600f;
                tempscale.y += movetime / 600f;
                GameObject.Find("BackFeed").transform.localScale = tempscale;
                movecount++;
            }
            else
            {
                // The zoom has ended: a loading object is spawned and, on level-up transitions, an
                // ad is shown before the old screens go away.
                Instantiate(loading);

                if (lvupmode)
                {//レベルアップ時、画面遷移のたびに出す

                    // 広告広告ロード
                    if (systemData.adsnum < 3)
                    {
                        // adsnum cycles 0, 1, 2 through the interstitial, and at 3 the own ad
                        // object is spawned and the count returns to 0, so every fourth level-up
                        // transition shows myadsobj.
                        NendAdInterstitial.Instance.Show();
                        systemData.adsnum++;
                    }
                    else
                    {
                        Instantiate(myadsobj);
                        systemData.adsnum = 0;
                    }
                }
                    

                // delscreen is read without a null check, so every caller must pass an array here,
                // even an empty one.
                for (int i = 0; i < delscreen.Length; i++)
                {
                    Destroy(delscreen[i]);
                }
                shiftmode = 2;
                movecount = 0;
            }
        }

        // Phase 2 waits waittime1 frames, then spawns the first group of screens.
        if (shiftmode == 2)
        {
            if (movecount < waittime1)
            {
                movecount++;
            }
            else
            {
                if(lvupmode){
                    // With a pending level-up, "Lup" is appended to windowMode and only the list
                    // menu is spawned, so showscreen1 is not used in that case.
                    if (lvupchar1 || lvupchar2)
                    {//レベルアップ時の時の画面遷移
                        windowMode = windowMode+"Lup";
                        playSe("lvup");
                        Instantiate(menuList);
                    }else{
                        GameObject[] s1 = new GameObject[showscreen1.Length];
                        for (int i = 0; i < showscreen1.Length; i++)
                        {
                            s1[i] = Instantiate(showscreen1[i]);
                        }
                    }
                }else{
                    GameObject[] s1 = new GameObject[showscreen1.Length];
                    for (int i = 0; i < showscreen1.Length; i++)
                    {
                        s1[i] = Instantiate(showscreen1[i]);
                    }
                }
                // The save happens after the new screens are spawned and before the music changes.
                if (isautosave)
                {
                    SavePlayerdata();
                }

                if (bgm1 != null) { playBGM(bgm1, true); }
                // BackFeed is shrunk to zero scale, so the next transition's zoom again starts
                // from nothing.
                GameObject.Find("BackFeed").transform.localScale = new Vector3(0, 0, 0);
                // A null showscreen2 ends the transition here; otherwise phase 3 runs its second
                // wait.
                if (showscreen2 != null)
                {
                    shiftmode = 3;
                }
                else
                {
                    shiftmode = 0;
                }
                movecount = 0;
            }
        }

        if (shiftmode == 3)
        {
            if (movecount < waittime2)
            {
                movecount++;
            }
            else
            {
                // Null entries in showscreen2 are skipped, so callers may pass arrays that contain
                // empty slots.
                GameObject[] s2 = new GameObject[showscreen2.Length];
                for (int i = 0; i < showscreen2.Length; i++)
                {
                    if (showscreen2[i] != null)
                    {
                        s2[i] = Instantiate(showscreen2[i]);
                    }
                }
                if (bgm2 != null) { playBGM(bgm2, true); }

                shiftmode = 0;
                movecount = 0;
            }
        }

	}
    //ログ実装用
    public void DebugLog(string logtext)
    {
        // Shifts entries one place toward the end, dropping the one at index 9, so the array
        // always holds the ten newest messages.
        for (int i = 9; i > 0; i--)
        {
            log[i] = log[i - 1];
        }
        log[0] = logtext;
    }


    //テキストボックスを書き換えるやつ
    public void setTextbox(GameObject textbox,String text1, String text2, String text3)
    {
        // A null textbox means the shared "win_text(Clone)" window; its children text0, text1 and
        // text2 receive the three lines in order.
        GameObject obj;
        if(textbox==null){
            obj = GameObject.Find("win_text(Clone)");
        }else{
            obj = textbox;
        }
        obj.transform.FindChild("text0").gameObject.GetComponent<TextMesh>().text = text1;
        obj.transform.FindChild("text1").gameObject.GetComponent<TextMesh>().text = text2;
        obj.transform.FindChild("text2").gameObject.GetComponent<TextMesh>().text = text3;
    }

    //キャラデータがある＝ゲッt時、trueを返す関数
    public bool isChar()
    {
        // True as soon as any charData slot is filled; an array with only null slots returns
        // false.
        bool found = false;
        for (int i = 0; i < playerData.charData.Length; i++)
        {
            if (playerData.charData[i] != null)
            {
                found = true;
                break;
            }
        }
        return found;
    }

    //キャラデータがある＝ゲッt時、trueを返す関数(チーム専用)
    public bool isTeam()
    {
        // Same test over teamData: true when at least one team slot is filled.
        bool found = false;
        for (int i = 0; i < playerData.teamData.Length; i++)
        {
            if (playerData.teamData[i] != null)
            {
                found = true;
                break;
            }
        }
        return found;
    }
    //全員のデータを連続して返す関数
    public int getAllCharNum()
    {
        // Counts the filled slots across teamData, petData and enemyData so getAllCharData can
        // size its array.
        int count = 0;
        for (int i = 0; i < playerData.teamData.Length; i++)
        {
            if (playerData.teamData[i] != null)
            {
                count++;
            }
        }
        for (int i = 0; i < playerData.petData.Length; i++)
        {
            if (playerData.petData[i] != null)
            {
                count++;
            }
        }
        for (int i = 0; i < playerData.enemyData.Length; i++)
        {
            if (playerData.enemyData[i] != null)
            {
                count++;
            }
        }
        return count;
    }

    /// <summary>
    /// Packs all filled slots into one array in the order team, pets, enemies; the array is sized
    /// by getAllCharNum, so it never holds null entries.
    /// </summary>
    public CharData[] getAllCharData()
    {
        CharData[] chardata = new CharData[getAllCharNum()];
        int n = 0;
        for (int i = 0; i < playerData.teamData.Length; i++)
        {
            if (playerData.teamData[i] != null)
            {
                chardata[n] = playerData.teamData[i];
                n++;
            }
        }
        for (int i = 0; i < playerData.petData.Length; i++)
        {
            if (playerData.petData[i] != null)
            {
                chardata[n] = playerData.petData[i];
                n++;
            }
        }
        for (int i = 0; i < playerData.enemyData.Length; i++)
        {
            if (playerData.enemyData[i] != null)
            {
                chardata[n] = playerData.enemyData[i];
                n++;
            }
        }
        return chardata;
    }


    //誰がパーティに参加しているか判定する
    public int getTeamElement(CharData chardata)
    {
        // Searches teamData for a member with the same id and returns its slot, or -1 when the
        // character is not in the team; chardata itself must not be null.
        int element = -1;
        for (int i = 0; i < playerData.teamData.Length; i++)
        {
            // The loop does not stop at the first match, so if an id appeared twice the last slot
            // would be returned.
            if (playerData.teamData[i] != null && playerData.teamData[i].id == chardata.id)
            {
                element = i;
            }
        }
        return element;
    }

    //自動マップメソッド
    public void recAutomap()
    {
        // The map chip at the current position, minus one, is what gets recorded in the automap.
        int map = DataBase.getDungeonMap(playerData.placeData) - 1;
        // placeData is {dungeon, floor, x, y}; dungeon 50 is the one goIjigen enters, whose
        // automap is a flat 400-cell array.
        if (playerData.placeData[0] == 50)
        {//異次元ならこっち

            // Cells are stored row by row on a 20-wide grid: y 3, x 7 gives cell 67, and the
            // largest index, 399, fits the 400 cells made in goIjigen.
            int pos = (playerData.placeData[2]*20)+playerData.placeData[3];
            playerData.ijigenautomap[pos] = new MapData();
            playerData.ijigenautomap[pos].map = map;

        }
        else
        {//通常モード

            // Every automap entry for this dungeon and floor gets the cell, with no break, so
            // duplicate floor entries are all updated.
            for (int i = 0; i < playerData.automap.Length; i++)
            {
                if (playerData.automap[i] != null && playerData.automap[i].dungeon == playerData.placeData[0] && playerData.automap[i].floor == playerData.placeData[1])
                {
                    int pos = (playerData.placeData[2] * 20) + playerData.placeData[3];
                    playerData.automap[i].maprecord[pos] = new MapRecord();
                    playerData.automap[i].maprecord[pos].mapchip = map;
                }
            }

            //踏破マップのやつ
            for (int i = 0; i < playerData.automap_onetime.Length; i++)
            {
                // The one-time map only writes to the first matching floor entry, because of the
                // break below.
                if (playerData.automap_onetime[i] != null && playerData.automap_onetime[i].dungeon == playerData.placeData[0] && playerData.automap_onetime[i].floor == playerData.placeData[1])
                {
                    int pos = (playerData.placeData[2] * 20) + playerData.placeData[3];
                    playerData.automap_onetime[i].maprecord[pos] = new MapRecord();
                    playerData.automap_onetime[i].maprecord[pos].mapchip = map;
                    break;
                }
            }
        }
    }

    //エンカント率取得
    public int getEncountrate()
    {
        // A positive downEncount multiplies the rate by 4 and a negative one divides it by 4 with
        // integer division: the default 20 becomes 80 or 5.
        int er = encountrate;
        if (playerData.downEncount > 0)
        {
            er *= 4;
        }
        if (playerData.downEncount < 0)
        {
            er /= 4;
        }
        return er;
    }

    //チェスト個数取得
    public int getChestnumMax()
    {
        // Any upChestrate above zero doubles the chest count, turning the default 7 into 14;
        // getChestnumMin does the same with 5 and 10.
        if (playerData.upChestrate > 0)
        {
            return chestnum_max * 2;
        }
        return chestnum_max;
    }
    public int getChestnumMin()
    {
        if (playerData.upChestrate > 0)
        {
            return chestnum_min * 2;
        }
        return chestnum_min;
    }

    //ドロップ率取得
    public int getDroprate()
    {
        // isdropfull, or any positive upDroprate, forces a 100 drop rate; otherwise the base value
        // is used, 10 by default.
        if (isdropfull)
        {
            return 100;
        }

        if (playerData.upDroprate > 0)
        {
            return 100;
        }
        else
        {
            return droprate;
        }
    }

    //レアドロップ率取得
    public int getRareDroprate()
    {
        // israredropfull forces 100, while a positive upDroprate only doubles the base value, so
        // the default 1 becomes 2.
        if (israredropfull)
        {
            return 100;
        }

        if (playerData.upDroprate > 0)
        {
            return rarerate * 2;
        }
        else
        {
            return rarerate;
        }
    }

    //ウィンドウモード先頭3文字
    public String getWintop()
    {
        // The first code of windowMode, e.g. "Dgn" from "DgnCmpSuc"; the string must have at least
        // 3 characters or Substring throws.
        return windowMode.Substring(0, 3);
    }

    /// <summary>
    /// The last code of the path: "Suc" for "DgnCmpSuc".
    /// </summary>
    public String getWinstr()
    {
        return windowMode.Substring(windowMode.Length - 3, 3);
    }
    /// <summary>
    /// The code before the last one, the screen that opened the current one: "Cmp" for "DgnCmpSuc";
    /// it needs at least 6 characters.
    /// </summary>
    public String getCallstr()
    {
        return windowMode.Substring(windowMode.Length - 6, 3);
    }

    /// <summary>
    /// Pops the last code, so "DgnCmpSuc" becomes "DgnCmp"; a path shorter than 3 characters makes
    /// Substring throw.
    /// </summary>
    public void backWinstr()
    {
        windowMode = windowMode.Substring(0, windowMode.Length - 3);
    }

    //アイテム使用アレの究極起動メソッド
    public void selectItem(String itemid, String userid,GameObject delobj)
    {
        // Entry point for using an item. Each rejection plays the "ng" sound and returns before
        // anything changes; only an item that passes every check opens a target screen or reaches
        // useItem.
        selectitemid = itemid;
        //選択しているアイテムデータ
        ItemData useitem = playerData.getItemDataId(selectitemid);

        //仕様者
        CharData userdata;
        // A user id of "-1" maps to the DataBase enemy entry "9999" instead of a player character.
        if (userid == "-1")
        {
            userdata = DataBase.getEnemyData("9999");
        }
        else
        {
            userdata = playerData.getCharDataId(userid);
        }

        // An item with jg 0 is refused with the text looked up under "mikanteisoubi" in the
        // current language.
        if (useitem.jg == 0)
        {
            playSe("ng");
            setTextbox(null, DataBaseText.getText("mikanteisoubi",systemData.language), String.Empty, String.Empty);
            return;
        }
        // uskill "0000" means the item has no skill to run.
        if (useitem.uskill == "0000")
        {
            playSe("ng");
            return;
        }
        // The skill's target is overwritten with the item's own utarget before the place checks
        // below.
        SkillData tempskill = DataBase.getSkillDataId(useitem.uskill);
        tempskill.target = useitem.utarget;
        // uplace 2, 3 and 4 allow the item only when the top screen code is "Dgn", "Btl" or "Twn"
        // respectively; any other uplace value passes.
        if (useitem.uplace == 2 && getWintop() != "Dgn")
        { 
            playSe("ng");
            return; 
        }
        if (useitem.uplace == 3 && getWintop() != "Btl")
        { 
            playSe("ng");
            return; 
        }
        if (useitem.uplace == 4 && getWintop() != "Twn")
        { 
            playSe("ng");
            return; 
        }
        // utarget 1 is allowed only in battle.
        if (useitem.utarget == 1 && getWintop() != "Btl")
        {
            playSe("ng");
            return;
        }
        // Skills "5600" and "5601" are further limited to placeData[0] of 0 and 1 respectively.
        if (useitem.uskill == "5600" && playerData.placeData[0] != 0)
        {
            playSe("ng");
            return;
        }
        if (useitem.uskill == "5601" && playerData.placeData[0] != 1)
        {
            playSe("ng");
            return;
        }
       
        // All checks passed, so the touch sound plays before the target is resolved.
        playSe("touch");
        
        //被使用者
        if (selectcharid == "-1")
        {
            // The user variable is reassigned here from selectcharid, with "-1" again meaning
            // enemy entry "9999", and this value is what useItem receives.
            userdata = DataBase.getEnemyData("9999");
        }
        else
        {
            userdata = playerData.getCharDataId(selectcharid);
        }
        //味方対象スキルの時味方の選択画面で処理を保留する
        if (useitem.utarget == 2)
        {
            // utarget 2 waits for an ally pick: page is reset, "Suc" is appended and the list menu
            // opens, so the item runs later from that list.
            pagemax = 0;
            page = 0;
            windowMode = windowMode+"Suc";
            Instantiate(menuList);
            Destroy(delobj);
        }
        //敵対象スキル時敵の選択画面で処理を保留する
        else if (useitem.utarget == 4)
        {
            // utarget 4 waits for an enemy pick: "Sie" is appended and the enemy menu opens.
            windowMode = windowMode+"Sie";
            Instantiate(menuEnemy);
            Destroy(delobj);
        }
        else
        {
            // Other targets run at once with null targets, and useItem destroys delobj.
            useItem(useitem, userdata, null,delobj);
        }
    }
    
    //スキル使用の究極処理メソッド
    public void useItem(ItemData useitem, CharData userdata, CharData[] targetdata,GameObject delobj)

    {
        // Runs an item's skill: it uses up a charge when needed, resets the screen path and hands
        // num copies of the skill to a new skill prefab.
        SkillData useskill = DataBase.getSkillDataId(useitem.uskill);
        useskill.target = useitem.utarget;

        Debug.Log(useskill.name[0]);
        
        //帽子の使用処理
        UseSkillData[] mugen = new UseSkillData[useskill.num];
        
        //消費アイテム処理(rare残り使用回数)
        if(useitem.cons>0){
            // Only items with cons above zero are consumed; 0 never counts down. When the count
            // hits 0 the bag slot is deleted and the item array is re-sorted, moving nulls to the
            // end.
            useitem.cons--;
            if(useitem.cons==0){
                playerData.delItemData(useitem.bag);
                sortItemData(playerData.itemData);
            }
        }
        
        // Each of the num entries shares the same skill, user and target array and starts at a
        // critical rate of 0.
        for (int i = 0; i < mugen.Length; i++)
        {
            mugen[i] = new UseSkillData();
            mugen[i].useskill = useskill;
            mugen[i].user = userdata;
            mugen[i].target = targetdata;
            mugen[i].criticalrate = 0;
        }
        
        //プレイヤー戦闘処理かどかの場合分け
        if (getWintop() != "Btl")
        {
            // Outside battle the path is reset to a fixed base: town goes to "TwnBar" with the
            // guild menu, dungeon to "DgnCmp" with the camp menu. The second check sees the new
            // value, so only one branch runs.
            if (getWintop() == "Twn")
            {
                windowMode = "TwnBar";
                Instantiate(menuGuild);
            }
            if (getWintop() == "Dgn")
            {
                windowMode = "DgnCmp";
                Instantiate(menuCamp);
            }
        }
        else
        {
            windowMode = "Btl";
        }
        
        //異次元移動所
        if(useitem.id=="5506"){
            // Item "5506" stores its rare value as ijigenmovelevel before the skill runs.
            playerData.ijigenmovelevel = useitem.rare;
        }
        
        // The skill runs on the useScript of a freshly spawned skillPrefab; delobj is destroyed
        // only after that call returns.
        GameObject skill = Instantiate(skillPrefab);
        skill.GetComponent<useScript>().useSkill(mugen, true);
        Destroy(delobj);

    }

    //スキル使用の究極処理メソッド
    public void useSkill(SkillData useskill, CharData userdata, CharData[] targetdata, GameObject delobj)
    {
        //帽子の使用回数を動かす設定
        int mugennum = 1;
        // Only skills with targettp 2 get repeats. Statuses 74 to 77 are checked in order and
        // later ones overwrite mugennum, so the highest one present wins: a user with 74 and 76
        // gets 4.
        if (useskill.targettp == 2 && userdata.getStatus(74) != 0)
        {
            mugennum = 2;
        }
        if (useskill.targettp == 2 && userdata.getStatus(75) != 0)
        {
            mugennum = 3;
        }
        if (useskill.targettp == 2 && userdata.getStatus(76) != 0)
        {
            mugennum = 4;
        }
        if (useskill.targettp == 2 && userdata.getStatus(77) != 0)
        {
            mugennum = 5;
        }

        //ポイントを減らす
        if (useskill.id != "2100")
        {
            // Skill "2100" costs no SP; every other skill lowers SP by its sp value once, however
            // many repeats follow.
            userdata.incSp(-1 * useskill.sp);
        }

        //帽子の使用処理
        UseSkillData[] mugen = new UseSkillData[useskill.num*mugennum];

        // The array holds num times mugennum entries, e.g. num 2 with mugennum 3 gives 6 identical
        // uses.
        for (int i = 0; i < mugen.Length; i++)
        {
            mugen[i] = new UseSkillData();
            mugen[i].useskill = useskill;
            mugen[i].user = userdata;
            mugen[i].target = targetdata;
            mugen[i].criticalrate = 0;
        }
        //プレイヤー戦闘処理かどかの場合分け
        if (getWintop() != "Btl")
        {
            if (getWintop() == "Twn")
            {
                windowMode = "TwnBar";
                Instantiate(menuGuild);
            }
            if (getWintop() == "Dgn")
            {
                windowMode = "DgnCmp";
                Instantiate(menuCamp);
            }
        }
        else
        {
            windowMode = "Btl";
        }
        // Screen reset and hand-off are the same as in useItem, but no item is consumed.
        GameObject skill = Instantiate(skillPrefab);
        skill.GetComponent<useScript>().useSkill(mugen,true);
        Destroy(delobj);

    }

    //異次元ダンジョンに移動するメソッド
    public void goIjigen(int lv,int start)
    {
        // Builds one floor of dungeon 50 at level lv and moves there; start picks which screens
        // are torn down: 0 town, 1 dungeon entrance, 2 and 3 from inside a dungeon.
        Debug.Log("最高異次元レベル:" + playerData.ijigenmaxlevel);

        // Chest data and both 400-cell automaps are cleared, so nothing from the previous floor
        // carries over.
        playerData.dungeonChest = null;
        playerData.enemyChest = null;

        playerData.ijigenautomap = new MapData[400];
        playerData.ijigenautomap_mark = new MapData[400];


        //異次元レベルアップ

        playerData.ijigenlevel = lv;

        // The maximum level is raised first, so the boss test below only needs to check level >=
        // maximum.
        if (lv > playerData.ijigenmaxlevel)
        {
            playerData.ijigenmaxlevel = lv;
        }
       
       
        // A boss floor is a multiple of 5 at or above the best level reached so far: with max 12,
        // level 10 is not a boss floor, while a first visit to 15 is.
        if (lv % 5 == 0 && playerData.ijigenlevel >= playerData.ijigenmaxlevel)
        {
            Debug.Log("ボスフロア");
            playerData.ijigenboss = true;
        }
        else
        {
            playerData.ijigenboss = false;
        }

        //異次元ターボージ読み込み
        DungeonData[] dungeons;
        // Floor layouts are read from the Resources text asset "DataDungeonIjigen" as a
        // DungeonData array, and only its first dungeon is used.
        TextAsset json = (TextAsset)Resources.Load("DataDungeonIjigen");
        dungeons = JsonMapper.ToObject<DungeonData[]>(json.text);
        int floorpos =0;
        
        // Boss floors always use layout 0. Other floors use Random.Range with an exclusive upper
        // bound, which picks 1 to Length-1, so layout 0 is never drawn for them.
        if (lv % 5 != 0 || playerData.ijigenlevel < playerData.ijigenmaxlevel)
        {
            floorpos = UnityEngine.Random.Range(1, dungeons[0].floorData.Length);
        }
        playerData.ijigenmap = dungeons[0].floorData[floorpos].mapData;
        Debug.Log("異次元マップ: " + floorpos);

        //始まりの地点
        int wepos = UnityEngine.Random.Range(5, 15);
        // Start cells are drawn from 5 to 14 on each axis; a boss floor always starts at (14, 10).
        int wnpos = UnityEngine.Random.Range(5, 15);
        if (lv % 5 == 0 && playerData.ijigenlevel >= playerData.ijigenmaxlevel)
        {
            wepos = 14;
            wnpos = 10;
        }
        // placeData becomes dungeon 50, floor 0, with the chosen start cell; recAutomap and
        // changeBoss read this value.
        playerData.placeData = new int[]{50,0,wepos,wnpos};

        //異次元ボーナス
        if (playerData.ijigencomplete == 1)
        {
            // A completed flag gives one floor of upChestrate 2 and upDroprate 100 and is then
            // cleared; otherwise the rates go back to 1 and 0.
            Debug.Log("異次元ボーナス");
            playerData.upChestrate = 2;
            playerData.upDroprate = 100;
            playerData.ijigencomplete = 0;
        }
        else
        {
            // Both upChestrate values are above zero, so the chest counts from getChestnumMax and
            // getChestnumMin are doubled on every floor made here; only the drop rates differ.
            playerData.upChestrate = 1;
            playerData.upDroprate = 0;
        }
        //ボスデータ未設定なら設定
        if (playerData.ijigenbosschar == null)
        {
            // The boss party is rolled only when none is stored, so it stays the same until
            // something clears ijigenbosschar.
            playerData.ijigenbosschar = changeBoss();
        }
        //次へフロア設定
        if (lv % 5 == 0 && playerData.ijigenlevel >= playerData.ijigenmaxlevel)
        {
            // Boss floors put the stairs at the fixed cell (5, 10).
            int stairx = 5;
            int stairy = 10;
            playerData.ijigenstep = new int[2] { stairx, stairy };
            Debug.Log("異次元階段 " + stairx + ", " + stairy);
        }
        else
        {
            // Other floors redraw random cells in 5 to 14 until the cell's map chip, minus one, is
            // in the listed set.
            bool isset = false;
            do
            {
                int stairx = UnityEngine.Random.Range(5, 15);
                int stairy = UnityEngine.Random.Range(5, 15);
                int maptype = DataBase.getDungeonMap(new int[] { 50, 0, stairx, stairy })-1;
                // Only map chip values in this list can hold the stairs.
                if (maptype == 18 || maptype == 22 || maptype == 26 || maptype == 30 || maptype == 33 || maptype == 35 || maptype == 36 || maptype == 39 || maptype == 40 || maptype == 43 || maptype == 44 || maptype == 45)
                {
                    playerData.ijigenstep = new int[2] { stairx, stairy };
                    Debug.Log("異次元階段 " + stairx + ", " + stairy);
                    isset = true;
                }
            } while (!isset);
        }
        
        //移動開始
        GameObject[] delobj1 = null;
        // These locals feed ShiftScreen. delobj1 goes in as delscreen, removed after the zoom;
        // delobj2 goes in as delobj, removed at once.
        int movetime1 = 0;
        GameObject[] showobj1 = null;
        int wait1 = 0;
        string bgm1 = null;
        GameObject[] delobj2 = null;
        GameObject[] showobj2 = null;
        int wait2 =0;
        string bgm2 = null;

        // Every branch zooms for 30 frames, waits 20, shows the dungeon and team, then shows the
        // dungeon menu for the current button type with no further wait.
        if (start == 0)
        {//街から異次元ダンジョンへ
            delobj1 = new GameObject[] { GameObject.Find("Town(Clone)") };
            movetime1 = 30;
            showobj1 = new GameObject[] { dungeonPrefab, teamPrefab };
            wait1 = 20;
            bgm1 = null;
            showobj2 = new GameObject[] { menuDungeon[systemData.buttontype] };
            wait2 = 0;
            bgm2 = null;
            // From town the entrance menu and window are removed at once and the move sound plays.
            delobj2 = new GameObject[] { GameObject.Find("MenuEntrance(Clone)"), GameObject.Find("WindowEntrance(Clone)") };
            playSe("move");
        }else if(start==1){//ダンジョン入り口から異次元ダンジョンへ
            delobj1 = new GameObject[] { GameObject.Find("Dungeon(Clone)"), GameObject.Find("Screen(Clone)"), GameObject.Find("Team(Clone)") };
            movetime1 = 30;
            showobj1 = new GameObject[] { dungeonPrefab, teamPrefab };
            wait1 = 20;
            bgm1 = null;
            showobj2 = new GameObject[] { menuDungeon[systemData.buttontype] };
            wait2 = 0; 
            bgm2 = null;
            delobj2 = new GameObject[] { GameObject.Find("MenuDungeon(Clone)") };
            playSe("move");
        }else if(start==2){//コアードの剣を使った時の異次元ダンジョン移動
            // Starts 2 and 3 play no sound and reset windowMode to "Dgn", also closing the cheat
            // or camp menu they came from.
            delobj1 = new GameObject[] { GameObject.Find("Dungeon(Clone)"), GameObject.Find("Screen(Clone)"), GameObject.Find("Team(Clone)") };
            movetime1 = 30;
            showobj1 = new GameObject[] { dungeonPrefab, teamPrefab };
            wait1 = 20;
            bgm1 = null;
            showobj2 = new GameObject[] { menuDungeon[systemData.buttontype] };
            wait2 = 0;
            bgm2 = null;
            delobj2 = new GameObject[] { GameObject.Find("MenuDungeon(Clone)"), GameObject.Find("MenuCheat(Clone)") };
            windowMode = "Dgn";
        }else if(start==3){//祭壇の撤去を使った遮蔽ダンジョン移動
            delobj1 = new GameObject[] { GameObject.Find("Dungeon(Clone)"), GameObject.Find("Screen(Clone)"), GameObject.Find("Team(Clone)") };
            movetime1 = 30;
            showobj1 = new GameObject[] { dungeonPrefab, teamPrefab };
            wait1 = 20;
            bgm1 = null;
            showobj2 = new GameObject[] { menuDungeon[systemData.buttontype] };
            wait2 = 0;
            bgm2 = null;
            delobj2 = new GameObject[] { GameObject.Find("MenuDungeon(Clone)"), GameObject.Find("MenuCamp(Clone)") };
            windowMode = "Dgn";
        }

        // No level-up handling, but autosave is on, so the new floor is saved when the dungeon
        // screen appears.
        ShiftScreen(delobj1, movetime1, showobj1, wait1, bgm1, showobj2, wait2, bgm2, delobj2, false, true);
    }

    //異次元ボスチェンジメソッド
    public CharData[] changeBoss()
    {
        // The result has one slot per enemyData entry; slots after the first failure stay null.
        CharData[] boss = new CharData[playerData.enemyData.Length];
        CharData[] regendata = null;
        
        // Candidates come from DataBase.getDungeonEnemy for the current placeData, which goIjigen
        // has already set to dungeon 50.
        regendata = DataBase.getDungeonEnemy(playerData.placeData, 1);

        int rand = 0;
        // Total size budget for the party: each chosen member's size is subtracted, and no new
        // member is tried once less than 4 remains.
        int sizelimit=20;

        for (int i = 0; i < boss.Length; i++)
        {
            bool isset = false;
            // Slot 0 is always tried. Slot i is tried when Random.Range(0, 10) returns more than
            // i, so slot 3 has a 60% chance (values 4 to 9) and slot 9 or later never does.
            if (i == 0 || UnityEngine.Random.Range(0, 10) > i + rand)
            {
                //サイズ合うかな？
                if(sizelimit>=4){
                    int count = 0;
                    do{
                        // Random candidates are drawn until one fits the remaining budget, giving
                        // up after 10001 draws; the chosen one is stored as a clone.
                        CharData tempchar = regendata[UnityEngine.Random.Range(0, regendata.Length)];
                        if(tempchar.size<=sizelimit){
                            boss[i] = tempchar.getClone();
                            sizelimit-=tempchar.size;
                            isset = true;
                        }
                        count++;
                    }while(!isset && count<=10000);
                }
            }

            // The first slot that is skipped or cannot be filled ends the loop.
            if (!isset)
            {
                break;
            }
        }

        return boss;
    }

    //BGMの再生
    public void playBGM(string bgmname, bool loop)
    {
        // Music is delegated to the Sound component on this same GameObject.
        GetComponent<Sound>().playBGM(bgmname, loop);
    }
    public void stopBGM()
    {
        GetComponent<Sound>().stopBGM();
    }

    //SEの再生
    public void playSe(string sename)
    {
        // Every call is logged first, even for a name that matches no clip; an unknown name then
        // plays nothing.
        DebugLog("gmscript.SE:" + sename);

        // All effects share the one AudioSource on the "SE" child found in Start, so a new effect
        // cuts off the one still playing.
        AudioSource s = se.GetComponent<AudioSource>();
        if (sename == "start")
        {
            s.clip = seStart;
            s.loop = false;
            s.Play();
        }
        if (sename == "touch")
        {
            s.clip = seTouch;
            s.loop = false;
            s.Play();
        }
        if (sename == "money")
        {
            s.clip = seMoney;
            s.loop = false;
            s.Play();
        }
        if (sename == "ng")
        {
            s.clip = seNg;
            s.loop = false;
            s.Play();
        }
        if (sename == "lvup")
        {
            s.clip = seLvup;
            s.loop = false;
            s.Play();
        }
        if (sename == "move")
        {
            s.clip = seMove;
            s.loop = false;
            s.Play();
        }
        if (sename == "dump")
        {
            s.clip = seDump;
            s.loop = false;
            s.Play();
        }
        if (sename == "judg")
        {
            s.clip = seJudg;
            s.loop = false;
            s.Play();
        }
        if (sename == "open")
        {
            s.clip = seOpen;
            s.loop = false;
            s.Play();
        }
        if (sename == "unlock")
        {
            s.clip = seUnlock;
            s.loop = false;
            s.Play();
        }
        if (sename == "equip")
        {
            s.clip = seEquip;
            s.loop = false;
            s.Play();
        }
        if (sename == "encount")
        {
            s.clip = seEncount;
            s.loop = false;
            s.Play();
        }
        if (sename == "modify")
        {
            s.clip = seModify;
            s.loop = false;
            s.Play();
        }
        if (sename == "cancel")
        {
            s.clip = seCancel;
            s.loop = false;
            s.Play();
        }
        if (sename == "cheat")
        {
            s.clip = seCheat;
            s.loop = false;
            s.Play();
        }
        if (sename == "get")
        {
            s.clip = seGet;
            s.loop = false;
            s.Play();
        }
        if (sename == "crash")
        {
            s.clip = seCrash;
            s.loop = false;
            s.Play();
        }
        if (sename == "mushi")
        {
            s.clip = seMushi;
            s.loop = false;
            s.Play();
        }
        if (sename == "alertboss")
        {
            s.clip = seAlertBoss;
            s.loop = false;
            s.Play();
        }
        if (sename == "chestok")
        {
            s.clip = seChestok;
            s.loop = false;
            s.Play();
        }
        if (sename == "chestng")
        {
            s.clip = seChestng;
            s.loop = false;
            s.Play();
        }
        if (sename == "fall")
        {
            s.clip = seFall;
            s.loop = false;
            s.Play();
        }
        if (sename == "teleport")
        {
            s.clip = seTeleport;
            s.loop = false;
            s.Play();
        }
        if (sename == "ashioto")
        {
            s.clip = seAshioto;
            s.loop = false;
            s.Play();
        }
        if (sename == "bossvoice")
        {
            s.clip = seBossvoice;
            s.loop = false;
            s.Play();
        }
    }

    //初期化処理
    public void LoadSystemdata()
    {     
        // Unity's GetString returns an empty string for a missing key, so the empty test is what
        // detects a first launch.
        if (PlayerPrefs.GetString("systemdata") == null || PlayerPrefs.GetString("systemdata")==String.Empty)
        {
            // A new SystemData gets this build's version and sound set to false, and is written to
            // PlayerPrefs at once.
            systemData = new SystemData();
            systemData.version = gameVersion;
            systemData.sound = false;
            String systemdataTemp = JsonMapper.ToJson(systemData);
            PlayerPrefs.SetString("systemdata", systemdataTemp);
            isnewgame = true;
            systemData.language = 0;
            // Language 0 is used when the device reports Japanese, and 1 for any other system
            // language.
            if(Application.systemLanguage.ToString()!="Japanese"){
                systemData.language=1;
            }
        }
        else
        {
            // Existing data is parsed from the stored JSON, and isnewgame is false.
            String systemdataTemp = PlayerPrefs.GetString("systemdata");
            systemData = JsonMapper.ToObject<SystemData>(systemdataTemp);
            isnewgame = false;

            //再インストール時の処理
            if(systemData.version!=gameVersion){
                // A different stored version is replaced in memory with gameVersion; it reaches
                // PlayerPrefs only when SaveSystemdata runs.
                systemData.version = gameVersion;
            }
        }
    }

    //終了処理
    public void SaveSystemdata()
    {
        //データ保存
        String systemdataTemp = JsonMapper.ToJson(systemData);
        // Serializes the whole SystemData to the "systemdata" key, which LoadSystemdata reads
        // back.
        PlayerPrefs.SetString("systemdata", systemdataTemp);
    }

    //セーブデータ送受信
    public void LoadPlayerdata()
    {
        // With no saved player, a fresh PlayerData is initialised and written under "playerdata"
        // straight away.
        if (PlayerPrefs.GetString("playerdata") == null || PlayerPrefs.GetString("playerdata")==String.Empty)
        {
            playerData = new PlayerData();
            playerData.initData();
            String playerdataTemp = JsonMapper.ToJson(playerData);
            PlayerPrefs.SetString("playerdata", playerdataTemp);
        }
        else
        {
            String playerdataTemp = PlayerPrefs.GetString("playerdata");
            playerData = JsonMapper.ToObject<PlayerData>(playerdataTemp);

            // After parsing, each filled team slot is replaced with what getCharDataId returns for
            // its id, instead of the team entry parsed from the JSON.
            for (int i = 0; i < playerData.teamData.Length; i++)
            {
                if (playerData.teamData[i] != null)
                {
                    playerData.teamData[i] = playerData.getCharDataId(playerData.teamData[i].id);
                }
            }
        }
    }

    /// <summary>
    /// Writes the player data to "playerdata"; Update calls this when a transition has autosave on.
    /// </summary>
    public void SavePlayerdata()
    {
        //データ保存
        String playerdataTemp = JsonMapper.ToJson(playerData);

        // The JSON string is built before this loop, so the stored text reflects the team slots as
        // they were before they were re-fetched by id.
        for (int i = 0; i < playerData.teamData.Length; i++)
        {
            if (playerData.teamData[i] != null)
            {
                playerData.teamData[i] = playerData.getCharDataId(playerData.teamData[i].id);
            }
        }

        PlayerPrefs.SetString("playerdata", playerdataTemp);
    }

    //並び替えメソッド
    public void sortCharData(CharData[] charData)
    {
        // Bubble sort in place: filled entries move ahead of nulls and are ordered by numeric id.
        // ids must parse as integers, or int.Parse throws.
        for (int i = charData.Length - 1; i > 0; i--)
        {
            for (int j = 0; j < i; j++)
            {
                if (charData[j + 1] != null)
                {
                    // A null before a filled slot is swapped with it, so nulls move one step
                    // toward the end on each pass.
                    if (charData[j] == null)
                    {
                        CharData templast = charData[j + 1];
                        charData[j + 1] = null;
                        charData[j] = templast;
                    }
                    else
                    {
                        // Example: [null, "30", "10"] becomes ["30", null, "10"], then ["30",
                        // "10", null], and the last pass gives ["10", "30", null].
                        int id1 = int.Parse(charData[j].id);
                        int id2 = int.Parse(charData[j + 1].id);
                        if (id1 > id2)
                        {
                            CharData tempchar = charData[j + 1];
                            charData[j + 1] = charData[j];
                            charData[j] = tempchar;
                        }
                    }
                }
            }
        }
    }
    //並び替えメソッド
    public void sortItemData(ItemData[] itemData)
    {
        // Same ordering as sortCharData, but every item that moves is stored as a getClone copy
        // instead of the original object.
        for (int i = itemData.Length - 1; i > 0; i--)
        {
            for (int j = 0; j < i; j++)
            {
                if (itemData[j + 1] != null)
                {
                    if (itemData[j] == null)
                    {
                        // The slot that was null receives a clone of the item, and the old slot is
                        // cleared.
                        ItemData templast = itemData[j + 1].getClone();
                        itemData[j + 1] = null;
                        itemData[j] = templast.getClone();
                    }
                    else
                    {
                        int id1 = int.Parse(itemData[j].id);
                        int id2 = int.Parse(itemData[j + 1].id);
                        if (id1 > id2)
                        {
                            ItemData tempitem = itemData[j + 1].getClone();
                            itemData[j + 1] = itemData[j].getClone();
                            itemData[j] = tempitem.getClone();
                        }
                    }
                }
            }
        }
    }
    //並び替えメソッド
    public void sortSkillData(String[] skillData)
    {
        // The same null-last, ascending-number sort, applied to skill id strings, which must parse
        // as integers.
        for (int i = skillData.Length - 1; i > 0; i--)
        {
            for (int j = 0; j < i; j++)
            {
                if (skillData[j + 1] != null)
                {
                    if (skillData[j] == null)
                    {
                        String templast = skillData[j + 1];
                        skillData[j + 1] = null;
                        skillData[j] = templast;
                    }
                    else
                    {
                        int id1 = int.Parse(skillData[j]);
                        int id2 = int.Parse(skillData[j + 1]);
                        if (id1 > id2)
                        {
                            String tempskill = skillData[j + 1];
                            skillData[j + 1] = skillData[j];
                            skillData[j] = tempskill;
                        }
                    }
                }
            }
        }
    }

    //ログ表示処理
    public void setLogtext(String comment)
    {
        // Appends the comment on a new line of the UI text; nothing is ever removed, so the text
        // keeps growing.
        logtext.text = logtext.text + "\n" + comment;
    }

    //ウィンドウを閉じた時画面をみっこむ奴
    public void showWindow(GameObject delmenu)
    {
        // Reopens the menu for the last code in windowMode and then destroys delmenu. windowMode
        // itself is not changed here.
        String str = windowMode.Substring(windowMode.Length - 3, 3);
        // This checks the name of the GameObject this script is on: "cancel" plays only if that
        // object is named "button_cancel".
        if (this.gameObject.name != "button_cancel")
        {
            playSe("touch");
        }
        else
        {
            playSe("cancel"); 
        }
        if (str == "Twn")
        {//街のメニュー
            Instantiate(menuTown);
        }
        if (str == "Dgn")
        {//ダンジョン戦闘時
            Instantiate(menuDungeon[systemData.buttontype]);

        }
        if (str == "Btl")
        {//戦闘メニュー
            Instantiate(menuBattle[systemData.buttontype]);

        }
        if (str == "Bar")
        {
            Instantiate(menuGuild);
        }
        // List-style menus reset page and pagemax to 0 before they open, so they start on the
        // first page.
        if (str == "Inn")
        {
            pagemax = 0;
            page = 0;
            Instantiate(menuInn);
        }
        if (str == "Cln")
        {
            Instantiate(menuClinic);
        }
        if (str == "Shp")
        {
            category = String.Empty;
            pagemax = 0;
            page = 0;
            Instantiate(menuShop);
        }
        if (str == "Ent")
        {
            Instantiate(menuEntrance);
        }
        if (str == "Stg")
        {
            Instantiate(menuSetting);
        }
        // A new character can be named only while some charData slot is empty; a full roster gets
        // "ng" instead.
        if (str == "Ipn")
        {
            bool ischarspace = false;
            for (int i = 0; i < playerData.charData.Length; i++)
            {
                if(playerData.charData[i]==null){
                    ischarspace = true;
                }
            }

            if(ischarspace){
                Instantiate(menuName);
            }else{
                playSe("ng");
            }
            
        }
        if (str == "Sic")
        {
            pagemax = 0;
            page = 0;
            Instantiate(menuList);
        }
        if (str == "Stc")
        {
            pagemax = 0;
            page = 0;
            Instantiate(menuList);
        }
        if (str == "Sjc")
        {
            pagemax = 0;
            page = 0;
            Instantiate(menuList);
        }
        if (str == "Ich")
        {
            Instantiate(menuChar);
        }
        if (str == "Scc")
        {
            pagemax = 0;
            page = 0;
            Instantiate(menuList);
        }
        if (str == "Ssc")
        {
            pagemax = 0;
            page = 0;
            Instantiate(menuList);
        }
        if (str == "Iiu")
        {
            Instantiate(menuItem);
        }
        if (str == "Iie")
        {
            Instantiate(menuItem);
        }
        if (str == "Iib")
        {
            Instantiate(menuItem);
        }
        if (str == "Iis")
        {
            Instantiate(menuItem);
        }
        if (str == "Iic")
        {
            Instantiate(menuItem);
        }
        if (str == "Bim")
        {
            Instantiate(menuList);
        }
        if (str == "Sim")
        {
            Instantiate(menuList);
        }
        if (str == "Eim")
        {
            Instantiate(menuList);
        }
        if (str == "Smi")
        {
            Instantiate(menuList);
        }
        if (str == "Smo")
        {
            Instantiate(menuList);
        }

        if (str == "Sei")//入れ替え時
        {
            pagemax = 0;
            page = 0;
            Instantiate(menuList);
        }

        if (str == "Uim")//アイテム使用指定時
        {
            pagemax = 0;
            page = 0;
            Instantiate(menuList);
        }

        if (str == "Dim")
        {//ダンジョンアイテムのリスト
            pagemax = 0;
            page = 0;
            Instantiate(menuList);

        }

        if (str == "Kii")
        {//アイテムリスト
            pagemax = 0;
            page = 0;
            Instantiate(menuList);
        }

        if (str == "Koi")
        {//アイテムリスト
            pagemax = 0;
            page = 0;
            Instantiate(menuList);
        }

        if (str == "Cim")
        {//鑑定アイテム
            pagemax = 0;
            page = 0;
            Instantiate(menuList);
        }

        if (str == "Jim")
        {//鑑定アイテム
            pagemax = 0;
            page = 0;
            Instantiate(menuList);
        }

        if (str == "Uei")
        {//売却アイテム
            pagemax = 0;
            page = 0;
            Instantiate(menuList);
        }

        if (str == "Usk")
        {//欠けウルアイテム
            pagemax = 0;
            page = 0;
            Instantiate(menuList);
        }
        if (str == "Ctm")//チーム変更メニュー
        {//チームメンバー入れ替えメニュー
            pagemax = 0;
            page = 0;
            Instantiate(menuTeam);
        }

        if (str == "Sde")
        {//敵一覧メニュー
            Instantiate(menuEnemy);
        }

        // Returning to camp removes any open map and the arrow, turns the four walkers to set
        // directions and opens the camp menu.
        if (str == "Cmp")
        {
            if (GameObject.Find("MenuMap(Clone)") != null)
            {//マップの後始末
                Destroy(GameObject.Find("MenuMap(Clone)"));
            }

            Destroy(arrow);
            //ワークチャーは戻る
            GameObject.Find("WalkChar0").GetComponent<walkScript>().turnWalk(2);
            GameObject.Find("WalkChar1").GetComponent<walkScript>().turnWalk(3);
            GameObject.Find("WalkChar2").GetComponent<walkScript>().turnWalk(0);
            GameObject.Find("WalkChar3").GetComponent<walkScript>().turnWalk(1);
            Instantiate(menuCamp);
        }

        if (str == "Map")
        {//ダンジョンマップ
            // The instance is renamed to "MenuMap(Clone)" whatever prefab was used, because
            // ShiftScreen and the "Cmp" branch find it by that name.
            GameObject map = Instantiate(menuMap[systemData.buttontype]);
            map.name = "MenuMap(Clone)";
        }

        if (str == "Cdg")
        {//チェストを開いた時のメニュー

            Instantiate(menuChest);
        }
        

        // delmenu is destroyed even when no code matched, in which case no new menu is opened.
        Destroy(delmenu);
    }

}
