/*
 * Shows the enemy target menu in battle. Start places a pointer icon above each live enemy, and
 * Update turns a tap on an enemy into the pending action. The action depends on gmScript's window
 * string: "Sde" attacks, "Sie" uses the selected item and "Sse" uses the selected skill, each on
 * the tapped enemy.
 */
using UnityEngine;

public class MenuEnemy : MonoBehaviour
{
    private telretia2DScript telretia;
    private gmScript gmscript;
    private btlScript btlscript;
    public GameObject iconyubi;

    void Awake()
    {
        GameObject.Find("Main Camera").GetComponent<telretia2DScript>().setScaling(gameObject);
    }

    void Start()
    {
        telretia = GameObject.Find("Main Camera").GetComponent<telretia2DScript>();
        gmscript = GameObject.Find("GameManager").GetComponent<gmScript>();
        btlscript = GameObject.Find("Battle(Clone)").GetComponent<btlScript>();

        if (gameObject.name == "MenuEnemy(Clone)")
        {
            for (int i = 0; i < gmscript.playerData.enemyData.Length; i++)
            {
                if (gmscript.playerData.enemyData[i] != null)
                {
                    GameObject yubigo = Instantiate(iconyubi);

                    Vector3 pos = GameObject.Find("Enemy" + i).transform.position;
                    
                    // The icon sits half the enemy's size above it, capped at y 8; for example, y
                    // 6.5 with size 4 gives 8.5, which is clamped to 8.
                    float yubiYpos = pos.y + gmscript.playerData.enemyData[i].size/2;
                    if (yubiYpos > 8)
                    {
                        yubiYpos = 8;
                    }

                    Vector3 fixpos = new Vector3(pos.x, yubiYpos, 0);

                    yubigo.transform.position = fixpos;
                    yubigo.transform.parent = gameObject.transform;
                }
            }
        }
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0) && gmscript.isCommand)
        {
            Vector2 tapPoint = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            Collider2D collision2d = Physics2D.OverlapPoint(tapPoint);

            if (collision2d == true)
            {
                string hitname = collision2d.gameObject.name.ToString();
                // The enemy slot is the last character of the collider's name, so "Enemy2" gives
                // 2. Only single-digit slots can be addressed, and a name that does not end in a
                // digit makes int.Parse throw.
                int i = int.Parse(hitname.Substring(hitname.Length - 1, 1));
                CharData cd = gmscript.playerData.enemyData[i];
                if (cd == null) return;

                // These are separate ifs, so after an attack the next tests read the window string
                // as backWinstr left it.
                if (gmscript.getWinstr() == "Sde")//attack
                {
                    btlscript.actionAttack(cd);
                    gmscript.backWinstr();
                    Destroy(gameObject);
                }
                if (gmscript.getWinstr() == "Sie")//item
                {
                    ItemData item = gmscript.playerData.getItemDataId(gmscript.selectitemid);
                    CharData user = null;
                    // With selectcharid "-1", the user is taken from DataBase.getEnemyData("9999")
                    // instead of the party.
                    if (gmscript.selectcharid == "-1")
                    {
                        user = DataBase.getEnemyData("9999");
                    }
                    else
                    {
                        user = gmscript.playerData.getCharDataId(gmscript.selectcharid);
                    }
                    CharData[] target = { gmscript.playerData.enemyData[i] };

                    // backWinstr is skipped when the top window is "Btl". Unlike the attack path,
                    // this path hands the menu to useItem rather than destroying it here.
                    if (gmscript.getWintop() != "Btl")
                    {
                        gmscript.backWinstr();
                    }
                    gmscript.useItem(item, user, target, gameObject);
                }
                if (gmscript.getWinstr() == "Sse")//skill
                {
                    SkillData sd = DataBase.getSkillDataId(gmscript.selectskillid);
                    CharData user = gmscript.playerData.getCharDataId(gmscript.selectcharid);
                    CharData[] target = { gmscript.playerData.enemyData[i] };
                                        
                    gmscript.useSkill(sd, user, target, gameObject);
                }
            }
        }
    }
}
