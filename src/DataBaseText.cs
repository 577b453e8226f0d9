//画面に出す文章のデータ
//Every key that src/ asks for, with text[0] Japanese and text[1] English.
public static class DataBaseText
{
    /// <summary>
    /// Lookup scans this array in order, so when two rows share an id only the first is ever
    /// returned, and a new row with an existing id can never be reached. Ids compare with ==, exact
    /// and case-sensitive. Several rows are fragments joined to other text, and their spaces are
    /// part of the value. In English, "petno" is "'s ", "gold" is " gold", and "trapfailed" ends in
    /// a space, so "trapfailed" followed by "trap2" reads "Oops! A bomb exploded!". "soubichu" in
    /// English is " (equipped)" with a leading space, while the Japanese "が装備中" has none, so the
    /// two languages join differently around a name. Some texts repeat under different ids, such as
    /// "Press Back to cancel."; each id is its own row, and editing one leaves the others
    /// unchanged. The array is public and not readonly, so it can be replaced or edited at run
    /// time, and getText sees the change.
    /// </summary>
    public static TextData[] textData = {
        //チュートリアル
        row("letsgoguild", "まずはギルドに行ってみよう。", "First, let's visit the guild."),
        row("letscreatechar1", "ここはギルド。冒険者を登録できます。", "This is the guild. You can register adventurers here."),
        row("letscreatechar2", "まずは仲間を4人作ろう。", "First, create four characters."),
        row("letscreatechar3", "名前・性別・職業を決めて登録しよう。", "Pick a name, sex and job for each one."),
        row("letseditguild", "ギルドで冒険に出るチームを組もう。", "Go to the guild and form your party."),
        row("letseditteam", "「チーム」から冒険に出る仲間を選ぼう。", "Choose your party members under \"Team\"."),
        row("letsshopping", "次はお店で装備を買おう。", "Next, buy some equipment at the shop."),
        row("letsequipablechar1", "道具ごとに装備できる職業が決まっています。", "Each item can only be equipped by certain jobs."),
        row("letsequipablechar2", "一覧のアイコンで装備できる仲間がわかります。", "The icons in the list show who can equip it."),
        row("letsequipablechar3", "仲間に合った武器や防具を買おう。", "Buy weapons and armor that suit your party."),
        row("letsequip1", "買った装備を仲間に装備させよう。", "Now let your members equip what you bought."),
        row("letsequip2", "ギルドで仲間を選んで装備しよう。", "Pick a member at the guild to equip it."),
        row("letsequip3", "「チーム」から仲間を選び、", "Choose a member under \"Team\","),
        row("letsequip4", "装備欄を選んで装備を変えよう。", "then pick a slot to change equipment."),
        row("letsdisarm1", "装備できました！外すときも同じ画面から行えます。", "Equipped! You can unequip from the same screen."),
        row("letsdisarm2", "次は街に戻って、設定からセーブしよう。", "Next, go back to town and save in Settings."),
        row("letssave1", "設定画面でデータを保存しよう。", "Save your data in the Settings screen."),
        row("letssave2", "「セーブ」を押すとデータを保存できます。", "Press \"Save\" to save your data."),
        row("letssave3", "冒険の前にはこまめに保存しよう。", "Save often before you head out."),
        row("letsentrance1", "準備ができたら、ダンジョンへ出発だ！", "When you are ready, set off for the dungeon!"),
        row("letsentrance2", "街の門から入口へ向かおう。", "Head to the entrance through the town gate."),
        row("letssougen", "印の場所を選んでダンジョンに入ろう。", "Choose the marked place to enter the dungeon."),
        row("letsmapobject1", "マップ上の物はタップすると調べられます。", "Tap objects on the map to examine them."),
        row("letsmapobject2", "矢印ボタンで先へ進もう。", "Use the arrow buttons to move ahead."),
        row("letschestmark1", "マップの宝箱マークは宝箱のある場所です。", "A chest mark on the map shows where a chest is."),
        row("letschestmark2", "マークを目指して進もう。", "Head for the mark."),
        row("letschest1", "宝箱を見つけた！タップして開けよう。", "You found a chest! Tap it to open it."),
        row("letschest2", "罠があれば、開ける仲間が解除を試みます。", "If it is trapped, the opener tries to disarm it."),
        row("letsjudg1", "未鑑定の道具は使うことも装備もできません。", "Unappraised items cannot be used or equipped."),
        row("letsjudg2", "街に戻ったら、お店で鑑定してもらおう。", "Have them appraised at the shop in town."),
        row("letsinn", "疲れたら宿屋で休んでHPとSPを回復しよう。", "Rest at the inn to restore HP and SP."),
        row("letsclinic", "倒れた仲間や状態異常は診療所で治そう。", "The clinic heals downed members and ailments."),
        row("letsgogo", "準備が整ったら、また冒険に出かけよう！", "Once you are ready, set out again!"),
        row("letssetskill1", "新しいスキルを覚えたね。設定してみよう。", "You learned a new skill. Let's set it."),
        row("letssetskill2", "ギルドでスキルを設定できます。", "You can set skills at the guild."),
        row("letssetskill3", "「チーム」から仲間を選び、", "Choose a member under \"Team\","),
        row("letssetskill4", "スキル欄を選んでスキルを設定しよう。", "then pick a skill slot to set a skill."),

        //街のランダムメッセージ
        row("letsrandom", "冒険のヒント：", "Adventurer's tip:"),
        row("letsrandom1_1", "宿屋に泊まるとHPとSPが回復する。", "Staying at the inn restores HP and SP."),
        row("letsrandom1_2", "無理をせず、早めに休もう。", "Don't push it; rest early."),
        row("letsrandom2_1", "倒れた仲間は診療所で治療しよう。", "Take downed members to the clinic."),
        row("letsrandom2_2", "状態異常もそこで治せる。", "Ailments can be cured there too."),
        row("letsrandom3_1", "未鑑定の道具は使えず、装備もできない。", "Unappraised items can't be used or equipped."),
        row("letsrandom3_2", "お店で鑑定してもらおう。", "Have them appraised at the shop."),
        row("letsrandom4_1", "武器や防具は宝玉を付けて改造できる。", "Attach gems to weapons and armor to modify them."),
        row("letsrandom4_2", "改造すると能力が上がる。", "Modifying makes them stronger."),
        row("letsrandom5_1", "後列では近接攻撃の威力が半分になる。", "In the back row, melee damage is halved."),
        row("letsrandom5_2", "受ける近接攻撃のダメージも半分だ。", "Melee damage taken is halved too."),
        row("letsrandom6_1", "ジョブレベルが20になると転職できる。", "At job level 20 a character can change jobs."),
        row("letsrandom6_2", "二つの職を極めると上級職につける。", "Master two jobs to unlock an advanced job."),
        row("letsrandom7_1", "使わない道具は宿屋の金庫に預けよう。", "Store unused items in the inn's vault."),
        row("letsrandom7_2", "金庫からはいつでも引き出せる。", "You can take them out at any time."),
        row("letsrandom8_1", "チームで持てる道具の数には限りがある。", "Your party can only carry so many items."),
        row("letsrandom8_2", "出発の前に持ち物を整理しよう。", "Sort out your bag before you set out."),
        row("letsrandom9_1", "宝箱の罠は器用な仲間に外してもらおう。", "Let a nimble member disarm chest traps."),
        row("letsrandom9_2", "失敗すると罠が発動する。", "If they fail, the trap goes off."),

        //宿屋、診療所、名前入力、チーム
        row("inncomment0", "いらっしゃいませ。宿屋へようこそ。", "Welcome to the inn."),
        row("inncomment1", "泊まるとHPとSPが回復します。", "A night's stay restores HP and SP."),
        row("inncomment2", "道具を金庫に預けることもできます。", "You can also keep items in the vault."),
        row("cliniccomment0", "こちらは診療所です。", "This is the clinic."),
        row("cliniccomment1", "ケガや状態異常を治療します。", "We treat wounds and ailments."),
        row("cliniccomment2", "治療する仲間を選んでください。", "Choose a member to treat."),
        row("inputcomment0", "名前を入力してください。", "Please enter a name."),
        row("inputcomment1", "名前は8文字まで入力できます。", "Names can be up to 8 letters."),
        row("inputcomment2", "入力したら性別を選んでください。", "Then choose the character's sex."),
        row("mozikuhaku", "名前が入力されていません。", "Please enter a name."),
        row("moziover", "名前は8文字以内にしてください。", "The name must be 8 letters or fewer."),
        row("teamtext0", "冒険に出るチームを編成します。", "Form the party for your adventure."),
        row("teamtext1", "枠を選んで仲間を配置しよう。", "Pick a slot to place a member."),
        row("teamtext2", "前列か後列かも決められます。", "You can also choose front or back row."),

        //入口、宿屋
        row("daremoinai", "動ける仲間が誰もいません。", "No one in the party can move."),
        row("teambagover1", "荷物が多すぎます。", "You are carrying too much."),
        row("teambagover2", "チームで持てる道具の数を超えています。", "The party has more items than it can carry."),
        row("teambagover3", "金庫に預けるか、売って減らそう。", "Store or sell some items first."),

        //一覧の説明
        row("sictext0", "キャラクターを選んでください。", "Choose a character."),
        row("sictext1", "ステータスや装備を確認できます。", "You can check stats and equipment."),
        row("sictext2", "左右の矢印でページを切り替えます。", "Use the arrows to turn pages."),
        row("suctext0", "誰に使いますか？", "Use it on whom?"),
        row("suctext1", "使う相手の仲間を選んでください。", "Choose the member to use it on."),
        row("suctext2", "戻るボタンでやめられます。", "Press Back to cancel."),
        row("statext0", "この枠に入れる仲間を選んでください。", "Choose a member for this slot."),
        row("statext1", "選んだあと、前列か後列かを決めます。", "Then choose front or back row."),
        row("statext2", "戻るボタンでやめられます。", "Press Back to cancel."),
        row("sjctext0", "転職する仲間を選んでください。", "Choose a member to change jobs."),
        row("sjctext1", "ジョブレベル20以上で転職できます。", "Job level 20 or higher is needed."),
        row("sjctext2", "状態異常があると転職できません。", "Members with ailments can't change jobs."),
        row("usktext0", "使うスキルを選んでください。", "Choose a skill to use."),
        row("usktext1", "スキルを使うにはSPが必要です。", "Skills cost SP to use."),
        row("usktext2", "戻るボタンでやめられます。", "Press Back to cancel."),
        row("bimtext0", "買う品物を選んでください。", "Choose an item to buy."),
        row("bimtext1", "上のタブで品物の種類を切り替えます。", "Use the tabs to switch item types."),
        row("bimtext2", "アイコンは装備できる仲間を表します。", "Icons show who can equip it."),
        row("simtext0", "売る道具を選んでください。", "Choose an item to sell."),
        row("simtext1", "買値の半額で買い取ります。", "Items sell for half their price."),
        row("simtext2", "装備中の道具は売れません。", "Equipped items can't be sold."),
        row("uimtext0", "使う道具を選んでください。", "Choose an item to use."),
        row("uimtext1", "道具によって使える場所が違います。", "Each item can be used only in certain places."),
        row("uimtext2", "戻るボタンでやめられます。", "Press Back to cancel."),
        row("kiitext0", "金庫に預ける道具を選んでください。", "Choose an item to store in the vault."),
        row("kiitext1", "装備中の道具は預けられません。", "Equipped items can't be stored."),
        row("kiitext2", "預けた道具はいつでも引き出せます。", "Stored items can be taken out at any time."),
        row("koitext0", "金庫から出す道具を選んでください。", "Choose an item to take from the vault."),
        row("koitext1", "持ち物がいっぱいだと出せません。", "You can't take items out with a full bag."),
        row("koitext2", "戻るボタンでやめられます。", "Press Back to cancel."),
        row("jimtext0", "鑑定する道具を選んでください。", "Choose an item to appraise."),
        row("jimtext1", "鑑定料は道具の値段の1割です。", "Appraisal costs a tenth of the item's price."),
        row("jimtext2", "鑑定すると使用や装備ができます。", "Appraised items can be used and equipped."),
        row("smitext0", "改造する道具を選んでください。", "Choose an item to modify."),
        row("smitext1", "武器・防具・盾・装飾品を改造できます。", "Weapons, armor, shields and accessories can be modified."),
        row("smitext2", "宝玉を付けて能力を高めます。", "Attach gems to make them stronger."),
        row("smotext0", "付ける宝玉を選んでください。", "Choose a gem to attach."),
        row("smotext1", "右の数字は改造の料金です。", "The number on the right is the cost."),
        row("smotext2", "戻るボタンでやめられます。", "Press Back to cancel."),
        row("srotext0", "外す宝玉を選んでください。", "Choose a gem to remove."),
        row("srotext1", "外した宝玉はなくなります。", "A removed gem is lost."),
        row("srotext2", "右の数字は料金です。", "The number on the right is the cost."),
        row("seotext0", "宝玉を移す先の道具を選んでください。", "Choose the item to move the gems into."),
        row("seotext1", "元の道具はなくなります。", "The original item will be lost."),
        row("seotext2", "右の数字は料金です。", "The number on the right is the cost."),
        row("ueitext0", "大事なものの一覧です。", "These are your key items."),
        row("ueitext1", "使うものを選んでください。", "Choose one to use."),
        row("ueitext2", "戻るボタンでやめられます。", "Press Back to cancel."),
        row("rmctext0", "宝箱を開ける仲間を選んでください。", "Choose who opens the chest."),
        row("rmctext1", "罠があれば、その仲間が解除を試みます。", "If it is trapped, they try to disarm it."),
        row("rmctext2", "器用さが高いほど成功しやすくなります。", "The higher their DEX, the better the odds."),
        row("daregaskill", "誰のスキルを使いますか？", "Whose skill will you use?"),

        //道具の種類ごとの説明
        row("rodtext0", "杖：扱いやすい打撃武器。", "Rod: an easy-to-use blunt weapon."),
        row("rodtext1", "品質が1上がるごとに攻撃力+2。", "Attack +2 per quality level."),
        row("rodtext2", "宝玉を付けて改造できる。", "Can be modified with gems."),
        row("hummertext0", "ハンマー：重い一撃を放つ打撃武器。", "Hammer: a heavy blunt weapon."),
        row("hummertext1", "品質が1上がるごとに攻撃力+2。", "Attack +2 per quality level."),
        row("hummertext2", "ハンマー用のスキルで威力が上がる。", "Hammer skills raise its power."),
        row("axetext0", "斧：力で叩き切る武器。", "Axe: a weapon that cleaves with force."),
        row("axetext1", "品質が1上がるごとに攻撃力+2。", "Attack +2 per quality level."),
        row("axetext2", "斧用のスキルで威力が上がる。", "Axe skills raise its power."),
        row("bowtext0", "弓：離れた敵を射る武器。", "Bow: a weapon for shooting from afar."),
        row("bowtext1", "品質が1上がるごとに攻撃力+2。", "Attack +2 per quality level."),
        row("bowtext2", "弓用のスキルで威力が上がる。", "Bow skills raise its power."),
        row("booktext0", "本：魔力を高める書物。", "Book: a tome that boosts the mind."),
        row("booktext1", "品質が1上がるごとに知性+2。", "INT +2 per quality level."),
        row("booktext2", "魔法を使う職業に向いている。", "Suited to spellcasting jobs."),
        row("armertext0", "鎧：体を守る防具。", "Armor: protects the body."),
        row("armertext1", "品質が1上がるごとに防御力+2。", "Defense +2 per quality level."),
        row("armertext2", "宝玉を付けて改造できる。", "Can be modified with gems."),
        row("shieldtext0", "盾：攻撃を受け止める防具。", "Shield: blocks incoming attacks."),
        row("shieldtext1", "品質が1上がるごとに防御力+2。", "Defense +2 per quality level."),
        row("shieldtext2", "宝玉を付けて改造できる。", "Can be modified with gems."),

        //メッセージ
        row("okanegatarinai", "お金が足りません。", "Not enough money."),
        row("nimotsumotenai", "これ以上持てません。", "You can't carry any more."),
        row("bagover", "持ち物がいっぱいです。", "Your bag is full."),
        row("kinkoover", "金庫がいっぱいです。", "The vault is full."),
        row("soubiurenai", "装備中の道具は売れません。", "Equipped items can't be sold."),
        row("soubisutenai", "装備中の道具は捨てられません。", "Equipped items can't be thrown away."),
        row("soubiirenai", "装備中の道具は預けられません。", "Equipped items can't be stored."),
        row("soubitoridasanai", "装備中の道具から宝玉は移せません。", "Gems can't be moved from an equipped item."),
        row("soubichu", "が装備中", " (equipped)"),
        row("soubihuka", "装備できません", "Not equippable"),
        row("mikantei", "未鑑定の道具。鑑定すると詳しくわかる。", "Unappraised. Appraise it to learn more."),
        row("mikanteisoubi", "未鑑定の道具は使えず、装備もできません。", "Unappraised items can't be used or equipped."),
        row("mikanteikaizoumuri", "未鑑定の道具は改造できません。", "Unappraised items can't be modified."),
        row("kanteizumi", "その道具はもう鑑定済みです。", "That item is already appraised."),
        row("kanteichokugo", "鑑定済", "Appraised"),
        row("kaizouakinashi", "改造できる空きがありません。", "There is no free slot to modify."),
        row("hougyokunai", "付けられる宝玉を持っていません。", "You have no gems that fit this item."),
        row("hougyokunashi", "移せる宝玉が付いていません。", "This item has no gems to move."),
        row("zokuseihenkouhuka", "この道具の属性は変えられません。", "This item's attribute can't be changed."),
        row("chiryouiranai", "治療の必要はありません。", "No treatment is needed."),
        row("akerarenai", "倒れている仲間は宝箱を開けられません。", "A downed member can't open the chest."),
        row("skilltsukaenai", "今はスキルを使えない状態です。", "That member can't use skills right now."),
        row("sptarinai", "SPが足りません。", "Not enough SP."),
        row("karigoyadekinai", "仮小屋はこの冒険ではもう使えません。", "The camp was already used on this trip."),
        row("tenshokudekinai1", "状態異常があるので転職できません。", "Can't change jobs while suffering an ailment."),
        row("tenshokudekinai2", "ジョブレベルが20に届いていません。", "Job level must be 20 to change jobs."),
        row("getnewskill", "新スキル習得！", "New skill!"),

        //キャラクター画面
        row("job", "職業", "Job"),
        row("exp", "経験値", "EXP"),
        row("pro", "熟練度", "Job EXP"),
        row("petno", "の", "'s "),

        //設定
        row("datasave", "データを保存しました。", "Your data has been saved."),
        row("checkdeldata0", "本当にデータを削除しますか？", "Really delete your data?"),
        row("checkdeldata1", "削除したデータは元に戻せません。", "Deleted data can't be restored."),
        row("checkdeldata2", "削除するなら、あと2回押してください。", "Tap twice more to delete it."),

        //ダンジョン、宝箱 (trapN follows trapfailed)
        row("trapremoving", "は罠を解除している…", " is disarming the trap..."),
        row("trapsuccess", "罠の解除に成功した！", "The trap was disarmed!"),
        row("trapfailed", "しまった！", "Oops! "),
        row("trap1", "毒針が飛び出した！", "A poison needle shot out!"),
        row("trap2", "爆弾が爆発した！", "A bomb exploded!"),
        row("trap3", "眠りガスが噴き出した！", "Sleeping gas sprayed out!"),
        row("trap4", "しびれ針が飛び出した！", "A paralysis needle shot out!"),
        row("trap5", "宝箱はミミックだった！", "The chest was a mimic!"),
        row("trap6", "テレポーターだ！どこかへ飛ばされた！", "A teleporter! You were sent somewhere!"),
        row("trap7", "混乱ガスが噴き出した！", "Confusion gas sprayed out!"),
        row("trap8", "まぶしい光で目がくらんだ！", "A blinding flash went off!"),
        row("trap9", "矢が飛んできた！", "Arrows flew out!"),
        row("trap10", "猛毒ガスが噴き出した！", "Deadly poison gas sprayed out!"),
        row("trap11", "魔力を吸い取られた！", "Your SP was drained!"),
        row("trap12", "呪いで力が弱まった！", "A curse sapped your strength!"),
        row("trap13", "警報が鳴り響いた！", "An alarm rang out!"),
        row("trap14", "電撃が走った！", "An electric shock ran through you!"),
        row("trap15", "冷気が噴き出した！", "A freezing blast burst out!"),
        row("trap16", "落とし穴だ！下の階に落ちた！", "A pit! You fell to the floor below!"),
        row("gold", "ゴールド", " gold"),

        //マップのイベント (eventScript: 看板はid+"_0"、id+"_1")
        row("eventitemget", "を手に入れた！", " obtained!"),
        row("eventitemtsukaenai", "ここでは使えないようだ。", "It can't be used here."),
        row("board_gendum_0", "ここは始まりの洞窟。", "This is the Cave of Beginnings."),
        row("board_gendum_1", "下へ進めば街に戻れる。", "Go down to return to town."),
        row("board_forestalert1_0", "この先、森。", "The forest lies ahead."),
        row("board_forestalert1_1", "森で異変が起きている。注意せよ。", "Something is wrong in the forest. Take care."),
        row("board_forestalert2_0", "森の奥ほど魔物が強い。", "The deeper the forest, the stronger the monsters."),
        row("board_forestalert2_1", "引き返す勇気も必要だ。", "Turning back takes courage too."),
        row("board_lakealert_0", "湖の周りで異変が起きている。", "Something is wrong around the lake."),
        row("board_lakealert_1", "立ち入りは自己責任で。", "Enter at your own risk."),
        row("cut_tree_0", "呪われた大樹の切り株だ。", "The stump of the cursed great tree."),
        row("cut_tree_1", "もう動く気配はない。", "It will never move again."),

        //戦闘
        row("attack", "攻撃", "Attack"),
    };

    //一行分のデータを作る
    private static TextData row(string id, string ja, string en)
    {
        // Every row gets exactly two texts, index 0 Japanese and index 1 English, in that order.
        // Swapping the arguments swaps the languages for that row only. Adding a language means
        // adding a parameter here and an argument to every row.
        return new TextData(id, new string[] { ja, en });
    }

    //指定したIDと言語の文章を返す。見つからなければ空文字
    public static string getText(string id, int language)
    {
        // A linear scan on every call. A key near the end of the table, such as "attack", is
        // compared against every row before it.
        for (int i = 0; i < textData.Length; i++)
        {
            // string == compares by value and handles null, so a null id matches no row and falls
            // through to the empty result.
            if (textData[i].id == id)
            {
                // Bounded by the row's own array, not a fixed count. With rows of two texts only 0
                // and 1 are valid, and 2 or -1 give "" instead of throwing.
                if (language < 0 || language >= textData[i].text.Length)
                {
                    return "";
                }
                // The stored text is returned as it is, including any leading or trailing space of
                // a fragment.
                return textData[i].text[language];
            }
        }
        // An unknown id and a bad language both return "", so a caller cannot tell a missing key
        // from a missing translation.
        return "";
    }
}
