/*
 * Runs script event handlers for an adventure scene player. callFunction stores the cut tree, the
 * current cut, the option strings and the event type in fields and passes the function name on to
 * execFunction; the handler methods read those fields instead of taking parameters. Most handlers
 * act only when the event type is its zero value and return -1, while the check handlers return 0
 * when their condition holds and -1 otherwise. Options are positional strings, often an operator,
 * a value and a flag index, evaluated by CalacNumeric and CalacComparison against _userData.Flags,
 * _systemData.Flags or game data. Several handlers pack flag sets into single integers and restore
 * them at scenario end, rewrite image and choice data in the loaded cuts, or add, swap and remove
 * player units.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

///<summary>
/// AVGイベント用ユーザークラス
///</summary>
public class AvgEventUser : coreEventClassBase
{

    //プライベートメンバ
    private avgViewControlRoot m_cuts; //本全体
    /// <summary>
    /// The single cut that ExchangeText, ExchangeText2, ReplaceText and enableSelect edit; it is
    /// arg[1] of the latest callFunction.
    /// </summary>
    private avgViewControlData m_stage;//本の一部
    private int m_select;//選択肢の選択番号
    /// <summary>
    /// Positional string arguments of the current call; handlers index into it directly, so a list
    /// shorter than a handler expects throws, and int.Parse throws on non-numeric entries. actDebug
    /// rewrites entries in place, which changes the same list object the caller passed.
    /// </summary>
    private List<string> m_option;//引数
    /// <summary>
    /// Phase of the current call; most handlers compare it with the literal 0, which C# converts to
    /// the enum member whose number is zero, and do nothing in other phases.
    /// </summary>
    protected coreEventClassBase.EventType m_type;

    /// <summary>
    /// 関数の実行(外部から呼ばれるインターフェイス)
    /// </summary>
    public override int callFunction(string name, object[] arg, object[] option)
    {
        //引数チェックが甘い
        m_cuts   = (avgViewControlRoot)arg[0];
        // Argument order is fixed: cut tree, current cut, selection index, option list, event
        // type; each cast throws if its entry has another type.
        m_stage  = (avgViewControlData)arg[1];
        m_select = (int)arg[2];
        m_option = (List <string>)arg[3];
        // arg[4] must hold a boxed int, which is unboxed first and then converted to the enum.
        m_type   = (coreEventClassBase.EventType)(int)arg[4];

        // Every field is overwritten on each call before dispatch, so handlers see only the latest
        // call's arguments; execFunction's result is returned unchanged.
        return this.execFunction(name, option);
    }

    /// <summary>
    /// テストイベント
    /// </summary>
    public int testEvent()
    {
        Debug.Log("testEvent= " + m_type);
        return -1;
    }

    public int testEvent2()
    {
        return -1;
    }

    public int selectEvent()
    {
        switch (m_type)
        {
            case coreEventClassBase.EventType.Pre:
                break;
            case coreEventClassBase.EventType.Post:
                break;
            case coreEventClassBase.EventType.Select:
                break;
            default:
                break;
        }

        return -1;
    }

    public int OnFileTest()
    {
        return -1;
    }

    public int OnLoadData()
    {
        foreach (avgViewControlData data in m_cuts.cuts)
        {
            foreach (avgViewImageData data2 in data.mainimage)
            {
            }
        }
        return -1;
    }
    

    //-データ差分のチェック
    public int consistencyCheck()
    {
        // Works only in the zero phase and only while Flags[150] is nonzero; omakeFlagOn is the
        // handler here that sets Flags[150] to 1.
        if ((m_type != 0) || (_userData.Flags[150] == 0))
        {
            return -1;
        }
        // s starts with a leading 1 so that a zero in the first packed slot survives int.Parse;
        // endScenario later reads this leading digit back into Flags[41].
        string s = "1";
        _userData.Flags[0xc5] = 0;
        // num is incremented before use, so the loop visits Flags[42] through Flags[45] in order,
        // appending each value as it was before any change.
        int num = 0x29;
        bool flag = false;
        while (num < 0x2d)
        {
            num++;
            s = s + _userData.Flags[num].ToString();
            // The first slot that is zero or negative is tolerated; every later one is raised to
            // 1, Flags[152] is set to 1, and for slots 42 to 44 the matching Flags[47] to
            // Flags[49] is set to 1 as well.
            if (_userData.Flags[num] <= 0)
            {
                if (!flag)
                {
                    flag = true;
                    continue;
                }
                _userData.Flags[0x98] = 1;
                _userData.Flags[num] = 1;
                if (num != 0x2d)
                {
                    _userData.Flags[num + 5] = 1;
                }
            }
        }
        // Example: Flags[42..45] = 1,0,1,0 gives s = "11010"; Flags[43] is the tolerated gap,
        // Flags[45] becomes 1 with Flags[152] = 1, and Flags[197] stores 11010. The packing, like
        // endScenario's unpacking, treats each slot as one decimal digit.
        _userData.Flags[0xc5] = int.Parse(s);
        return -1;
    }

    public int setExchangeItem()
    {
        // Only in the zero phase: copies the options, in order, into Flags[161] onward, sets the
        // Flags[160] switch and applies the result at once through loadExchangeItem.
        if (m_type == 0)
        {
            int num = 0;
            foreach (string str in this.m_option)
            {
                // num2 runs 1, 2, 3..., so option k goes to Flags[160 + k]; "1" and "2" are stored
                // as numbers, while "X", "0" and any other text store 0. Example: options
                // "1","X","2" give Flags[161]=1, Flags[162]=0, Flags[163]=2.
                int num2 = ++num;
                if ((str == "X") || (str == "0"))
                {
                    this._userData.Flags[160 + num2] = 0;
                    continue;
                }
                if ((str == "1") || (str == "2"))
                {
                    this._userData.Flags[160 + num2] = int.Parse(str);
                    continue;
                }
                this._userData.Flags[160 + num2] = 0;
            }
            // Flags[160] is the switch loadExchangeItem and setHeroCondition test; endScenario
            // clears it.
            this._userData.Flags[160] = 1;
            this.loadExchangeItem();
        }
        return -1;
    }


    public int loadExchangeItem()
    {
        // Does nothing unless Flags[160] is nonzero; otherwise rewrites image names in every cut
        // of m_cuts in place, main images by slots 1 to 10 and background images by slots 1 to 5.
        if (this._userData.Flags[160] != 0)
        {
            string str = string.Empty;
            int num = 0;
            int num2 = 0;
            foreach (avgViewControlData data in this.m_cuts.cuts)
            {
                foreach (avgViewImageData data2 in data.mainimage)
                {
                    str = string.Empty;
                    num = 0;
                    for (int i = 1; i <= 10; i++)
                    {
                        num2 = this._userData.Flags[160 + i];
                        // num is the position just after the first '/'; a name without '/' gives 0
                        // and is skipped, as is a slot whose Flags[160 + i] is 0 or a name with
                        // fewer than four characters after the slash.
                        num = data2.image.IndexOf("/") + 1;
                        if (((num2 == 0) || (num <= 0)) || (data2.image.Length < (num + 4)))
                        {
                            continue;
                        }
                        // Slot i matches a main image whose four characters after the slash are
                        // "cn" plus i in two digits, for example "cn03" for i = 3.
                        str = i.ToString("00");
                        if (data2.image.Substring(num, 4) != ("cn" + str))
                        {
                            continue;
                        }
                        // For slots 1 to 5: a setting of 1 with Flags[40 + i] equal to 0 replaces
                        // the image and both addimage entries with "fn99_9999"; otherwise Flags[60
                        // + i] picks the variant, 0 switching the "_b"/"b" names to "_a"/"a" and
                        // any other value switching "_a" to "_b". addimage must hold at least two
                        // entries.
                        if (i <= 5)
                        {
                            if ((num2 == 1) && (this._userData.Flags[40 + i] == 0))
                            {
                                data2.image = "fn99_9999";
                                data2.addimage[0] = "fn99_9999";
                                data2.addimage[1] = "fn99_9999";
                            }
                            else if (this._userData.Flags[60 + i] == 0)
                            {
                                data2.image = data2.image.Replace("cn" + str + "_b", "cn" + str + "_a");
                                data2.addimage[0] = data2.addimage[0].Replace("fn" + str + "b", "fn" + str + "a");
                                data2.addimage[1] = data2.addimage[1].Replace("fn" + str + "b", "fn" + str + "a");
                            }
                            else
                            {
                                data2.image = data2.image.Replace("cn" + str + "_a", "cn" + str + "_b");
                                data2.addimage[0] = data2.addimage[0].Replace("fn" + str + "a", "fn" + str + "b");
                                data2.addimage[1] = data2.addimage[1].Replace("fn" + str + "a", "fn" + str + "b");
                            }
                        }
                        else if (this._userData.Flags[40 + i] == 0)
                        {
                            // Slots 6 to 10 only hide the image, and only when Flags[40 + i] is 0;
                            // otherwise the name stays as it is.
                            data2.image = "fn99_9999";
                            data2.addimage[0] = "fn99_9999";
                            data2.addimage[1] = "fn99_9999";
                        }
                        // Stops at the first slot whose prefix matched, whether or not anything
                        // changed, so each image is handled at most once.
                        break;
                    }
                }
                foreach (avgViewImageData data3 in data.bgimage)
                {
                    str = string.Empty;
                    num = 0;
                    for (int j = 1; j <= 5; j++)
                    {
                        num2 = this._userData.Flags[160 + j];
                        num = data3.image.IndexOf("/") + 1;
                        if (((num2 == 0) || (num <= 0)) || (data3.image.Length < (num + 8)))
                        {
                            continue;
                        }
                        // Background slot j looks for "cg_ye_" plus 3(j-1)+1 in two digits: 01,
                        // 04, 07, 10, 13 for j = 1 to 5.
                        str = string.Empty + ((((j - 1) * 3) + 1)).ToString("00");
                        if (data3.image.Substring(num, 8) != ("cg_ye_" + str))
                        {
                            continue;
                        }
                        // Flags[60 + j] of 1 moves to the next number and 2 to the one after, e.g.
                        // for j = 2 "ye_04" becomes "ye_05" or "ye_06"; 0 or other values leave
                        // it. One value cannot pass both tests, so at most one replacement
                        // happens.
                        if (this._userData.Flags[60 + j] == 1)
                        {
                            data3.image = data3.image.Replace("ye_" + str, "ye_" + ((((j - 1) * 3) + 2)).ToString("00"));
                        }
                        if (this._userData.Flags[60 + j] == 2)
                        {
                            data3.image = data3.image.Replace("ye_" + str, "ye_" + ((j * 3)).ToString("00"));
                        }
                        break;
                    }
                }
            }
        }
        return -1;
    }



    public int actConfigPage()
    {
        // Runs in the zero phase only while the system scene log has not recorded "S_s403b"; then
        // every main image whose name after the slash starts with "cn09" has "cn09_11" changed to
        // "cn09_12" and both addimage entries "fn09_00" changed to "fn09_02". Names holding other
        // numbers pass through Replace unchanged.
        if ((m_type == 0) && !GameDatas.Instance.systemData.avgDataControl.GetSceneLogCheck("S_s403b"))
        {
            int index = 0;
            foreach (avgViewControlData data in m_cuts.cuts)
            {
                foreach (avgViewImageData data2 in data.mainimage)
                {
                    index = data2.image.IndexOf("/") + 1;
                    if ((index <= 0) || (data2.image.Length < (index + 4)))
                    {
                        continue;
                    }
                    if (data2.image.Substring(index, 4) != "cn09")
                    {
                        continue;
                    }
                    data2.image = data2.image.Replace("cn09_11", "cn09_12");
                    data2.addimage[0] = data2.addimage[0].Replace("fn09_00", "fn09_02");
                    data2.addimage[1] = data2.addimage[1].Replace("fn09_00", "fn09_02");
                }
            }
        }
        return -1;
    }

    public int startLunaticMode()
    {
        if (m_type != 0)
        {
            return -1;
        }
        string s = string.Empty;
        // Saves Flags[61..65] into Flags[198] and overrides them: Flags[41..49] all become 1,
        // Flags[61..65] all become 2, and Flags[152] is set to 1, which lets setAdvFlags write
        // those ranges while Flags[150] is 1.
        _userData.Flags[0xc6] = 0;
        _userData.Flags[0x98] = 1;
        for (int i = 1; i <= 9; i++)
        {
            _userData.Flags[40 + i] = 1;
            if (i <= 5)
            {
                // Each old value is appended before being overwritten. Example: Flags[61..65] =
                // 0,1,2,0,1 builds "01201", which int.Parse stores as 1201; endLunaticMode's
                // five-digit format recovers the leading zero.
                s = s + _userData.Flags[60 + i];
                _userData.Flags[60 + i] = 2;

            }
        }
        _userData.Flags[0xc6] = int.Parse(s);
        return -1;
    }

    public int endLunaticMode()
    {
        // Restores only while Flags[61] (0x3d) is still 2, the value startLunaticMode wrote.
        // Continuing the example, 1201 formats as "01201" and writes 0,1,2,0,1 back to
        // Flags[61..65]; Flags[198] is then cleared. Flags[41..49] are not restored here.
        if ((m_type == 0) && (_userData.Flags[0x3d] == 2))
        {
            _userData.Flags[0x98] = 1;
            string str = _userData.Flags[0xc6].ToString("00000");
            for (int i = 1; i <= 5; i++)
            {
                _userData.Flags[60 + i] = int.Parse(str.Substring(i - 1, 1));
            }
            _userData.Flags[0xc6] = 0;
        }
        return -1;
    }

    public int isSecondStage()
    {
        if (m_type != 0)
        {
            return -1;
        }
        int num = 0;
        // The option picks which of Flags[42], [43], [44] to leave out of the sum: "2" leaves out
        // Flags[42], "3" Flags[43], "4" Flags[44]; Flags[45] is always summed. Any other option
        // leaves num at 0.
        switch (m_option[0])
        {
            case "2":
                num = ((_userData.Flags[0x2b] + _userData.Flags[0x2c]) + _userData.Flags[0x2d]);
                break;

            case "3":
                num = ((_userData.Flags[0x2a] + _userData.Flags[0x2c]) + _userData.Flags[0x2d]);
                break;

            case "4":
                num = ((_userData.Flags[0x2a] + _userData.Flags[0x2b]) + _userData.Flags[0x2d]);
                break;
        }
        // Returns 0 only when the summed flags add to zero, e.g. option "3" with Flags[42], [44]
        // and [45] all 0; a nonzero sum returns -1.
        if (num != 0)
        {
            return -1;
        }
        return 0;
    }

    public int endScenario()
    {
        if (m_type != 0)
        {
            return -1;
        }
        // Clears the exchange switch read by loadExchangeItem and setHeroCondition on every
        // zero-phase call, before the Flags[150] test.
        this._userData.Flags[160] = 0;
        if (this._userData.Flags[150] != 1)
        {
            return -1;
        }
        // Unpacks what consistencyCheck stored. Example: 11010 gives Flags[41..45] = 1,1,0,1,0 and
        // copies digits 2 to 4 into Flags[47..49] = 1,0,1; because Flags[42] (0x2a) is then 1,
        // Flags[50] is kept.
        if (this._userData.Flags[0xc5] != 0)
        {
            string str = this._userData.Flags[0xc5].ToString("00000");
            for (int i = 1; i <= 5; i++)
            {
                this._userData.Flags[40 + i] = int.Parse(str.Substring(i - 1, 1));
                if ((i != 1) && (i != 5))
                {
                    this._userData.Flags[0x2d + i] = this._userData.Flags[40 + i];
                    if ((i == 2) && (this._userData.Flags[0x2a] == 0))
                    {
                        this._userData.Flags[50] = 0;
                    }
                }
            }
            this._userData.Flags[0xc5] = 0;
        }
        // Flags[152] is reset, so setAdvFlags again refuses writes to Flags[41..50] and
        // Flags[61..65] while Flags[150] is 1.
        this._userData.Flags[0x98] = 0;
        return -1;
    }

    public int configSlgLevel()
    {
        if (m_type != 0)
        {
            return -1;
        }
        int num = 0;
        foreach (avgViewControlData data in this.m_cuts.cuts)
        {
            if (data.select.Count == 0)
            {
                continue;
            }
            // num counts choices from 0 within each cut that has choices; cuts without choices are
            // skipped.
            num = -1;
            foreach (avgViewSelectData data2 in data.select)
            {
                num++;
                // Choice 0 is disabled when system Flags[6], [1] and [3] are all 0, choice 4 when
                // Flags[1] and [3] are both 0, and choice 5 when Flags[7] is 0, which also ends
                // the scan of that cut. actDebug option "4" is the handler in this class that sets
                // these flags.
                if ((num == 0) && (this._systemData.Flags[6] == 0) && ((this._systemData.Flags[1] == 0) && (this._systemData.Flags[3] == 0)))
                {
                    data2.enable = false;
                    continue;
                }
                if ((num == 4) && ((this._systemData.Flags[1] == 0) && (this._systemData.Flags[3] == 0)))
                {
                    data2.enable = false;
                    continue;
                }
                if ((num == 5) && (this._systemData.Flags[7] == 0))
                {
                    data2.enable = false;
                    break;
                }
                // The choice whose position equals the current difficulty gets the marker text
                // appended; disabled choices leave through continue first, so they never get it.
                if (num == this._userData.gameData.difficulty)
                {
                    data2.text = data2.text + "（現在の難易度）";
                }
            }
        }
        return -1;
    }

    public int setNewSkillChoices()
    {
        if (m_type != 0)
        {
            return -1;
        }
        if (m_option.Count == 0)
        {
            return -1;
        }
        // Maps the character number in option 0 to the first title index and the number of title
        // pairs to offer. Example: "9" gives index 534 (0x216) and 2 pairs; a value not listed
        // leaves both at 0 and nothing changes.
        string charaNo = m_option[0];
        int skillIndex = 0;
        int count = 0;
        switch (charaNo)
        {
            case "0":
                skillIndex = 420;
                count = 5;
                break;

            case "1":
                skillIndex = 460;
                count = 5;
                break;

            case "2":
                skillIndex = 470;
                count = 5;
                break;

            case "3":
                skillIndex = 480;
                count = 5;
                break;

            case "4":
                skillIndex = 490;
                count = 5;
                break;

            case "5":
                skillIndex = 500;
                count = 5;
                break;

            case "6":
                skillIndex = 430;
                count = 5;
                break;

            case "7":
                skillIndex = 510;
                count = 5;
                break;

            case "8":
                skillIndex = 520;
                count = 5;
                break;

            case "9":
                skillIndex = 0x216;
                count = 2;
                break;

            case "10":
                skillIndex = 530;
                count = 2;
                break;

            case "14":
                skillIndex = 450;
                count = 5;
                break;

            case "15":
                skillIndex = 440;
                count = 5;
                break;
        }
        if ((skillIndex != 0) && (count != 0))
        {
            this.setNewSkillChoicesData(charaNo, skillIndex, count);
        }
        return -1;
    }

    public void setNewSkillChoicesData(string charaNo, int skillIndex, int count)
    {
        int num = 0;
        string[] strArray = new string[] { "０", "１", "２", "３", "４", "５", "６", "７" };
        DataSet.TitleDataSet set;
        DataSet.TitleDataSet set2;
        string name = string.Empty;
        // The target cut is the one with choices whose window text is "setNewSkill_" plus charaNo;
        // that window text is replaced at the end, so the marker is consumed.
        avgViewControlData data = this.m_cuts.cuts.Find(
            delegate(avgViewControlData obj)
            {
                return (obj.select.Count > 0) && (obj.window.text == ("setNewSkill_" + charaNo));
            }
        );
        if (data != null)
        {
            foreach (avgViewSelectData data2 in data.select)
            {
                // After count pairs, the next choice becomes the closing entry, numbered one past
                // the last pair, and the loop stops; choices after it are left untouched.
                if ((count <= num) || (num == 7))
                {
                    data2.enable = true;
                    data2.text = strArray[num + 1] + "．余計な力など無用！";
                    break;
                }
                // Pair num uses titles skillIndex + 2·num and skillIndex + 2·num + 1. Example with
                // charaNo "9": choice 0 gets titles 534 and 535 labelled "１", choice 1 gets 536
                // and 537 labelled "２", and choice 2 becomes the closing entry labelled "３".
                set = this._userData.titelData.Find(
                    delegate(DataSet.TitleDataSet b)
                    {
                        return b.index == (skillIndex + (num * 2));
                    }
                );
                set2 = this._userData.titelData.Find(
                    delegate(DataSet.TitleDataSet c)
                    {
                        return c.index == (skillIndex + ((num * 2) + 1));
                    }
                );
                // num is incremented before labelling, so labels start at full-width 1 while the
                // title lookups above used the 0-based value.
                num++;
                data2.enable = true;
                // If either title is missing, the choice is still enabled but keeps its old text
                // and adds no summary entry, though a separator is still appended.
                if ((set != null) && (set2 != null))
                {
                    data2.text = strArray[num] + "．" + set.name + set2.name;
                    string str2 = name;
                    name = str2 + strArray[num] + "：" + set.attach.name + "　＋　" + set2.attach.name;
                }
                // Separators alternate: after an even count a ";" follows and after an odd count
                // wide spaces, so summary entries come out in pairs between semicolons.
                if ((num % 2) == 0)
                {
                    name = name + ";";
                    continue;
                }
                name = name + "　　　";
            }
            data.window.text = name;
        }
    }


    /// <summary>
    /// テキストにオプションのテキストを置き換える
    /// </summary>
    public int ExchangeText()
    {
        this.m_stage.window.text = this.m_option[0];
        return -1;
    }

    public int ExchangeText2()
    {
        // Takes the first entry of the window's str list as the new text; none of these three text
        // handlers test the event type.
        this.m_stage.window.text = this.m_stage.window.str[0];
        return -1;
    }

    public int ReplaceText()
    {
        // Replaces every occurrence of option 0 with option 1 in the current cut's window text.
        this.m_stage.window.text = this.m_stage.window.text.Replace(this.m_option[0], this.m_option[1]);
        return -1;
    }

    public int CalacNumeric(string tag, int dest, int num)
    {
        // Short form with no override delegates, so every operator uses num.
        return this.CalacNumeric(tag, dest, num, null, null, null, null, null);
    }

    public int CalacNumeric(string tag, int dest, int num, Func<int> e0, Func<int> e1, Func<int> e2, Func<int> e3, Func<int> e4)
    {
        // Starts from dest, so an unknown tag returns dest unchanged. Each operator accepts ASCII
        // and full-width spellings and uses its own delegate e0..e4, when given, instead of num.
        // Example: "+=" with dest 5 and num 3 gives 8; "＊＝" gives 15.
        int result = dest;
        switch (tag)
        {
            case "=":
            case "＝":
                result = (e0 != null) ? e0() : num;
                break;

            case "+=":
            case "＋＝":
                result += (e1 != null) ? e1() : num;
                break;

            case "-=":
            case "－＝":
                result -= (e2 != null) ? e2() : num;
                break;

            case "*=":
            case "＊＝":
                result *= (e3 != null) ? e3() : num;
                break;

            case "/=":
            case "／＝":
                {
                    int num2 = (e4 != null) ? e4() : num;
                    // Division happens only for a positive divisor and truncates toward zero: 7
                    // "/=" 2 gives 3, while a divisor of 0 or below leaves dest as it was.
                    if (num2 > 0)
                    {
                        result /= num2;
                    }
                    break;
                }
        }
        return result;
    }

    public int CalacComparison(string tag, int dest, int num)
    {
        // Returns a code for the operator that held, 0 for "==", 1 "!=", 2 ">=", 3 "<=", 4 ">", 5
        // "<", or -1 when it is false or the tag is unknown; the check handlers only test for -1.
        int num2 = -1;
        switch (tag)
        {
            case "==":
                if (dest == num)
                {
                    num2 = 0;
                }
                break;

            case "!=":
                if (dest != num)
                {
                    num2 = 1;
                }
                break;

            case ">=":
                if (dest >= num)
                {
                    num2 = 2;
                }
                break;

            case "<=":
                if (dest <= num)
                {
                    num2 = 3;
                }
                break;

            case ">":
                if (dest > num)
                {
                    num2 = 4;
                }
                break;

            case "<":
                if (dest < num)
                {
                    num2 = 5;
                }
                break;

            // HTML entity spellings such as "&gt;=" and "&lt;" map to the same codes as the plain
            // symbols, so option text with escaped angle brackets also works.
            case "&gt;=":
                if (dest >= num)
                {
                    num2 = 2;
                }
                break;

            case "&lt;=":
                if (dest <= num)
                {
                    num2 = 3;
                }
                break;

            case "&gt;":
                if (dest > num)
                {
                    num2 = 4;
                }
                break;

            case "&lt;":
                if (dest < num)
                {
                    num2 = 5;
                }
                break;
        }
        return num2;
    }

    public int CalacComparison(string tag, int dest, int num, Action e0, Action e1, Action e2, Action e3, Action e4, Action e5)
    {
        // Runs at most one action, the one at the position of the returned code; a false
        // comparison runs none. Example: ">" with dest 4 and num 2 returns 4 and calls e4.
        int num2 = this.CalacComparison(tag, dest, num);
        switch (num2)
        {
            case 0:
                if (e0 != null)
                {
                    e0();
                }
                break;

            case 1:
                if (e1 != null)
                {
                    e1();
                }
                break;

            case 2:
                if (e2 != null)
                {
                    e2();
                }
                break;

            case 3:
                if (e3 != null)
                {
                    e3();
                }
                break;

            case 4:
                if (e4 != null)
                {
                    e4();
                }
                break;

            case 5:
                if (e5 != null)
                {
                    e5();
                }
                break;
        }
        return num2;
    }

    public int omakeFlagOn()
    {
        switch (m_type)
        {
            case 0:
                // Sets the static recollection flag read by checkSceneRecollectionMode and sets
                // Flags[150], which consistencyCheck, endScenario, setAdvFlags and
                // checkSlgRankSover test.
                AvgSystem.AvgDataControl.sceneRecollectionMode = true;
                _userData.Flags[0x96] = 1;
                break;
        }
        return -1;
    }

    public int skipModeCancel()
    {
        switch (m_type)
        {
            case 0:
                // Clears the static skip setting on AvgSystem.AvgDataControl; only the zero phase
                // does so.
                AvgSystem.AvgDataControl.skipMode = false;
                break;
        }
        return -1;
    }

    public int checkSceneRecollectionMode()
    {
        switch (m_type)
        {
            case 0:
                // Returns 0 while the static recollection flag set by omakeFlagOn is on.
                if (AvgSystem.AvgDataControl.sceneRecollectionMode)
                {
                    return 0;
                }
                break;
        }
        return -1;
    }

    public int setDebugFlag()
    {
        // Options are operator then value, applied to _userData.debugLevel through CalacNumeric;
        // unlike most handlers this runs in every phase.
        int dest = int.Parse(m_option[1]);
        _userData.debugLevel = CalacNumeric(m_option[0], _userData.debugLevel, dest);
        return -1;
    }

    public int checkDebugFlag()
    {
        // Returns 0 when debugLevel compared with option 1 by the operator in option 0 holds, e.g.
        // ">=" with "2" and a level of 3.
        int tag = CalacComparison(m_option[0], _userData.debugLevel, int.Parse(m_option[1]));
        return (tag == -1) ? -1 : 0;
    }

    public int checkQuestId()
    {
        // Option 0 is the flag index; it is parsed before the phase test, so a non-numeric option
        // throws in any phase.
        int index = int.Parse(m_option[0]);
        switch (m_type)
        {
            case 0:
                // The mission id is copied only when it lies in 0..999; otherwise the flag keeps
                // its old value.
                if (((_userData.gameData.missionData.id >= 0) && (_userData.gameData.missionData.id <= 999)))
                {
                    _userData.Flags[index] = _userData.gameData.missionData.id;
                }
                break;
        }
        return -1;
    }

    public int checkDifficultyValue()
    {
        int index = int.Parse(m_option[0]);
        switch (m_type)
        {
            case 0:
                // Copies the difficulty into the flag named by option 0, where checkAdvFlags can
                // compare it.
                _userData.Flags[index] = _userData.gameData.difficulty;
                break;
        }
        return -1;
    }

    public int setDifficultyValue()
    {
        int num = int.Parse(m_option[0]);
        switch (m_type)
        {
            case 0:
                // Writes the parsed value with no range check; configSlgLevel and beyondTheBorder
                // read it.
                _userData.gameData.difficulty = num;
                break;
        }
        return -1;
    }

    public int setDifficulty2Value()
    {
        int num = int.Parse(m_option[0]);
        switch (m_type)
        {
            case 0:
                _userData.gameData.difficulty2 = num;
                break;
        }
        return -1;
    }

    public int checkClockTime()
    {
        int index = int.Parse(m_option[0]);
        switch (m_type)
        {
            case 0:
                // Only time values 0 and 1 are copied; any other value leaves the flag unchanged.
                if (_userData.gameData.weekTime.time == 0)
                {
                    _userData.Flags[index] = 0;
                }
                if (_userData.gameData.weekTime.time == 1)
                {
                    _userData.Flags[index] = 1;
                }
                break;
        }
        return -1;
    }

    public int setClockTime()
    {
        int num = int.Parse(m_option[0]);
        switch (m_type)
        {
            case 0:
                // Values outside 0..1 are ignored without any report.
                if ((num >= 0) && (num <= 1))
                {
                    _userData.gameData.weekTime.time = num;
                }
                break;
        }
        return -1;
    }

    public int setDayOfTheWeek()
    {
        int num = int.Parse(m_option[0]);
        switch (m_type)
        {
            case 0:
                // Accepts 0..5 only; other values leave the week unchanged.
                if ((num >= 0) && (num <= 5))
                {
                    _userData.gameData.weekTime.week = num;
                }
                break;
        }
        return -1;
    }

    public int setAdvFlags()
    {
        if (m_type != 0)
        {
            return -1;
        }
        // Options are operator, value and flag index, in that order.
        int num = int.Parse(m_option[1]);
        int num2 = int.Parse(m_option[2]);
        // While Flags[150] is 1 and Flags[152] is not 1, writes to Flags[41..50] and Flags[61..65]
        // are refused; consistencyCheck and startLunaticMode set Flags[152] to 1 and endScenario
        // clears it. Example: index 45 with Flags[150]=1 and Flags[152]=0 returns without change.
        if (((_userData.Flags[150] == 1) && (_userData.Flags[0x98] != 1)) && (((41 <= num2) && (num2 <= 50)) || ((0x3d <= num2) && (num2 <= 0x41))))
        {
            return -1;
        }
        _userData.Flags[num2] = CalacNumeric(m_option[0], _userData.Flags[num2], num);
        return -1;
    }

    public int checkAdvFlags()
    {
        if (m_type != 0)
        {
            return -1;
        }
        int dest = int.Parse(m_option[1]);
        int index = int.Parse(m_option[2]);
        // Compares Flags[option 2] with option 1 using the operator in option 0 and returns 0 when
        // it holds.
        int tag = CalacComparison(m_option[0], _userData.Flags[index], dest);
        return (tag == -1) ? -1 : 0;
    }

    public int checkAdvFlags2()
    {
        if (m_type != 0)
        {
            return -1;
        }
        int dest = int.Parse(m_option[1]);
        int index = int.Parse(m_option[2]);
        // The second test takes its operator from option 4, value from option 5 and index from
        // option 6; option 3 joins the two results.
        int num3 = int.Parse(m_option[5]);
        int num4 = int.Parse(m_option[6]);
        bool flag = false;
        bool flag2 = false;
        flag = CalacComparison(m_option[0], _userData.Flags[index], dest) != -1;
        flag2 = CalacComparison(m_option[4], _userData.Flags[num4], num3) != -1;
        string str = m_option[3];
        // Only "and" and "or" are recognised; any other joiner returns -1 even if both tests hold.
        if (((str != null) && (str == "and")) && (flag && flag2))
        {
            return 0;
        }
        if (((str != null) && (str == "or")) && (flag || flag2))
        {
            return 0;
        }
        return -1;
    }

    public int beyondTheBorder()
    {
        if (m_type != 0)
        {
            return -1;
        }
        int num = int.Parse(m_option[1]);
        string str = m_option[0];
        // Returns 0 when option 1 is at most the chosen value: "law" with "30" passes at law 35
        // and fails at law 29. The kinds are law, chaos, ruin and level, the last compared with
        // difficulty.
        if (((str != null) && (str == "law")) && (num <= _userData.gameData.law))
        {
            return 0;
        }
        if (((str != null) && (str == "chaos")) && (num <= _userData.gameData.chaos))
        {
            return 0;
        }
        if (((str != null) && (str == "ruin")) && (num <= _userData.gameData.ruin))
        {
            return 0;
        }
        if (((str != null) && (str == "level")) && (num <= _userData.gameData.difficulty))
        {
            return 0;
        }
        return -1;
    }

    public int rightFlagsGreaterEqualLeftFlags()
    {
        if (m_type != 0)
        {
            return -1;
        }
        int index = int.Parse(m_option[0]);
        int num2 = int.Parse(m_option[1]);
        int num3 = _userData.Flags[index];
        int num4 = _userData.Flags[num2];
        // Returns 0 when Flags[option 0] <= Flags[option 1], equal values included.
        if (num3 <= num4)
        {
            return 0;
        }
        return -1;
    }

    public int checkRoute()
    {
        if (m_type != 0)
        {
            return -1;
        }
        string str = m_option[0];
        // Route number 1 answers "law" and 2 answers "chaos"; any other route or kind returns -1.
        // setRouteData writes this number.
        if (((str != null) && (str == "law")) && (_userData.gameData.route == 1))
        {
            return 0;
        }
        if (((str != null) && (str == "chaos")) && (_userData.gameData.route == 2))
        {
            return 0;
        }
        return -1;
    }

    public int setSystemFlags()
    {
        if (m_type != 0)
        {
            return -1;
        }
        int dest = int.Parse(m_option[1]);
        int index = int.Parse(m_option[2]);
        // Same option layout as setAdvFlags, but writes _systemData.Flags and has no range guard.
        _systemData.Flags[index] = CalacNumeric(m_option[0], _systemData.Flags[index], dest);
        return -1;
    }

    public int checkSystemFlags()
    {
        if (m_type != 0)
        {
            return -1;
        }
        int dest = int.Parse(m_option[1]);
        int index = int.Parse(m_option[2]);
        int tag = CalacComparison(m_option[0], _systemData.Flags[index], dest);
        return (tag == -1) ? -1 : 0;
    }

    public int checkSystemFlags2()
    {
        if (m_type != 0)
        {
            return -1;
        }
        int dest = int.Parse(m_option[1]);
        int index = int.Parse(m_option[2]);
        int num3 = int.Parse(m_option[5]);
        int num4 = int.Parse(m_option[6]);
        bool flag = false;
        bool flag2 = false;
        flag = CalacComparison(m_option[0], _systemData.Flags[index], dest) != -1;
        flag2 = CalacComparison(m_option[4], _systemData.Flags[num4], num3) != -1;
        // Same layout and joiners as checkAdvFlags2, reading _systemData.Flags.
        string str = m_option[3];
        if (((str != null) && (str == "and")) && (flag && flag2))
        {
            return 0;
        }
        if (((str != null) && (str == "or")) && (flag || flag2))
        {
            return 0;
        }
        return -1;
    }

    public int setInterMissionPos()
    {
        if (m_type != 0)
        {
            return -1;
        }
        // Stores option 0 directly into Flags[80], without an operator.
        _userData.Flags[80] = int.Parse(m_option[0]);
        return -1;
    }

    public int setGoddesForbidden()
    {
        if (m_type != 0)
        {
            return -1;
        }
        int dest = int.Parse(m_option[1]);
        // The target is fixed at Flags[83] (0x53); options are operator and value. isCantGoTrueEnd
        // requires this flag to equal 4.
        int index = 0x53;
        _userData.Flags[index] = CalacNumeric(m_option[0], _userData.Flags[index], dest);
        return -1;
    }

    public int setMissionClearCount()
    {
        if (m_type != 0)
        {
            return -1;
        }
        int dest = int.Parse(m_option[1]);
        _userData.gameData.advance = CalacNumeric(m_option[0], _userData.gameData.advance, dest);
        // Results below zero are clamped to 0, e.g. advance 2 with "-=" and "5" ends at 0, not -3.
        if (_userData.gameData.advance < 0)
        {
            _userData.gameData.advance = 0;
        }
        return -1;
    }

    public int setGameClearCount()
    {
        if (m_type != 0)
        {
            return -1;
        }
        int dest = int.Parse(m_option[1]);
        _userData.gameData.clear = CalacNumeric(m_option[0], _userData.gameData.clear, dest);
        // Clamped at 0 like setMissionClearCount; actDebug option "13" uses this handler to set
        // the count.
        if (_userData.gameData.clear < 0)
        {
            _userData.gameData.clear = 0;
        }
        return -1;
    }

    public int setTurnCountCalc()
    {
        if (m_type != 0)
        {
            return -1;
        }
        int dest = int.Parse(m_option[1]);
        _userData.gameData.turn = CalacNumeric(m_option[0], _userData.gameData.turn, dest);
        // Clamped at 0; actDebug option "2" calls it with "=" as the operator.
        if (_userData.gameData.turn < 0)
        {
            _userData.gameData.turn = 0;
        }
        return -1;
    }

    public int setFoodCalc()
    {
        if (m_type != 0)
        {
            return -1;
        }
        int dest = int.Parse(m_option[1]);
        // Resource slot 0; setManaCalc, setMaterialCalc, setMoneyCalc, setMedicCalc and
        // setArmyCalc apply the same operator, value and zero clamp to slots 1 to 5.
        _userData.forceData.resource[0].now = CalacNumeric(m_option[0], _userData.forceData.resource[0].now, dest);
        if (_userData.forceData.resource[0].now < 0)
        {
            _userData.forceData.resource[0].now = 0;
        }
        return -1;
    }

    public int setManaCalc()
    {
        if (m_type != 0)
        {
            return -1;
        }
        int dest = int.Parse(m_option[1]);
        // Slot 1; actDebug option "1" calls this together with the handlers for slots 0, 2 and 3.
        _userData.forceData.resource[1].now = CalacNumeric(m_option[0], _userData.forceData.resource[1].now, dest);
        if (_userData.forceData.resource[1].now < 0)
        {
            _userData.forceData.resource[1].now = 0;
        }
        return -1;
    }

    public int setMaterialCalc()
    {
        if (m_type != 0)
        {
            return -1;
        }
        int dest = int.Parse(m_option[1]);
        _userData.forceData.resource[2].now = CalacNumeric(m_option[0], _userData.forceData.resource[2].now, dest);
        if (_userData.forceData.resource[2].now < 0)
        {
            _userData.forceData.resource[2].now = 0;
        }
        return -1;
    }

    public int setMoneyCalc()
    {
        if (m_type != 0)
        {
            return -1;
        }
        int dest = int.Parse(m_option[1]);
        _userData.forceData.resource[3].now = CalacNumeric(m_option[0], _userData.forceData.resource[3].now, dest);
        if (_userData.forceData.resource[3].now < 0)
        {
            _userData.forceData.resource[3].now = 0;
        }
        return -1;
    }

    public int setMedicCalc()
    {
        if (m_type != 0)
        {
            return -1;
        }
        int dest = int.Parse(m_option[1]);
        _userData.forceData.resource[4].now = CalacNumeric(m_option[0], _userData.forceData.resource[4].now, dest);
        if (_userData.forceData.resource[4].now < 0)
        {
            _userData.forceData.resource[4].now = 0;
        }
        return -1;
    }

    public int setArmyCalc()
    {
        if (m_type != 0)
        {
            return -1;
        }
        int dest = int.Parse(m_option[1]);
        _userData.forceData.resource[5].now = CalacNumeric(m_option[0], _userData.forceData.resource[5].now, dest);
        if (_userData.forceData.resource[5].now < 0)
        {
            _userData.forceData.resource[5].now = 0;
        }
        return -1;
    }

    public int sceneRecordDelete()
    {
        if (m_type != coreEventClassBase.EventType.Pre)
        {
            return -1;
        }
        // Calls the user data reset with a null argument and logs a line; eraseScenarioLog makes
        // the same call without any phase test.
        _userData.OnDataResetData(null);
        Debug.Log("//クエストクリア履歴を削除");
        return -1;
    }

    public int setPoint()
    {
        coreEventClassBase.EventType type = m_type;
        if (type != 0)
        {
            return -1;
        }
        // Options are kind, operator, value; here the value is option 2 and the operator option 1.
        int num = int.Parse(m_option[2]);
        string str = m_option[0];
        if (str != null)
        {
            // The three kind labels select law, chaos and ruin in that order; an unknown or null
            // kind changes nothing.
            if (!(str == "治世"))
            {
                if (str == "覇道")
                {
                    _userData.gameData.chaos = this.CalacNumeric(this.m_option[1], _userData.gameData.chaos, num);
                }
                else if (str == "破滅")
                {
                    _userData.gameData.ruin = this.CalacNumeric(this.m_option[1], _userData.gameData.ruin, num);
                }
            }
            else
            {
                _userData.gameData.law = this.CalacNumeric(this.m_option[1], _userData.gameData.law, num);
            }
        }
        return -1;
    }

    public int setAffinity()
    {
        if (m_type != coreEventClassBase.EventType.Pre)
        {
            return -1;
        }
        int index = 0;
        // Options are character name, operator and value.
        int dest = int.Parse(m_option[2]);
        // The name's position in CHARNAME is the flag index, so affinity lives in Flags[0..19]; a
        // name not in the list falls back to 19 (0x13), the last entry's slot. Example: the second
        // name updates Flags[1].
        index = Array.IndexOf<string>(CHARNAME, m_option[0]);
        index = (index == -1) ? 0x13 : index;
        _userData.Flags[index] = CalacNumeric(m_option[1], _userData.Flags[index], dest);
        return -1;
    }

    public int checkAffinityJump()
    {
        if (m_type != 0)
        {
            return -1;
        }
        int dest = int.Parse(m_option[2]);
        int index = 0;
        int num3 = 0;
        // Uses the same name-to-index lookup and fallback as setAffinity; options are name,
        // operator, value.
        index = Array.IndexOf<string>(CHARNAME, m_option[0]);
        index = (index == -1) ? 0x13 : index;
        // This reads _userData.Flags, which setAffinity writes.
        num3 = CalacComparison(m_option[1], _userData.Flags[index], dest);
        return (num3 == -1) ? -1 : 0;
    }

    public int memberControl()
    {
        coreEventClassBase.EventType type = m_type;
        if (type != coreEventClassBase.EventType.Pre)
        {
            return -1;
        }
        return -1;
    }

    public int checkAffinityJump2()
    {
        if (m_type != 0)
        {
            return -1;
        }

        int index = 0;
        index = Array.IndexOf<string>(CHARNAME, m_option[0]);
        index = (index == -1) ? 0x13 : index;

        int num2 = 0;
        // The second name is in option 4, with its operator in option 5 and value in option 6;
        // option 3 is the "and"/"or" joiner as in checkAdvFlags2.
        num2 = Array.IndexOf<string>(CHARNAME, m_option[4]);
        num2 = (num2 == -1) ? 0x13 : num2;

        int dest = int.Parse(m_option[2]);
        int num5 = int.Parse(m_option[6]);
        bool flag = false;
        bool flag2 = false;
        flag = CalacComparison(m_option[1], _userData.Flags[index], dest) != -1;
        flag2 = CalacComparison(m_option[5], _userData.Flags[num2], num5) != -1;
        string str = m_option[3];
        if (((str != null) && (str == "and")) && (flag && flag2))
        {
            return 0;
        }
        if (((str != null) && (str == "or")) && (flag || flag2))
        {
            return 0;
        }
        return -1;
    }

    /// <summary>
    /// Twenty names whose positions double as affinity flag indices 0..19 in setAffinity and the
    /// affinity checks; setHeroCondition also indexes it by Flags[199], so that flag must stay
    /// below 20 there.
    /// </summary>
    private string[] CHARNAME = new string[]
    {
        "ヴァーリ",
        "ヒルデ",
        "ファナ",
        "フローラ",
        "ウルル",
        "ナンナ",
        "リンデ",
        "シギュン",
        "ヘルモーズ",
        "ヘイムダル",
        "ヨルム",
        "ノルン",
        "ユミル",
        "レギン",
        "ヴェスラ",
        "ロキ",
        "覇王ロキ",
        "ジーク",
        "ベルク",
        "スルト"
    };

    public int setSaveTitle()
    {
        switch (m_type)
        {
            case coreEventClassBase.EventType.Pre:
                string saveName = m_option[0];
                string saveSubName = m_option[1];
                // Options 0 and 1 may each be "none" to keep the current value, "delete" to clear
                // it, or any other text to store; "delete" is first written by the earlier test
                // and then replaced with an empty string by the next, so the order of the two
                // tests matters.
                if (saveName != "none")
                {
                    GameDatas.Instance.rootManagerSave.SaveName = saveName;
                }
                if (saveName == "delete")
                {
                    GameDatas.Instance.rootManagerSave.SaveName = string.Empty;
                }
                if (saveSubName != "none")
                {
                    GameDatas.Instance.rootManagerSave.SaveSubName = saveSubName;
                }
                if (saveSubName == "delete")
                {
                    GameDatas.Instance.rootManagerSave.SaveSubName = string.Empty;
                }
                break;
        }
        return -1;
    }

    public int setChapterNum()
    {
        switch (m_type)
        {
            case coreEventClassBase.EventType.Pre:
                int chapter = int.Parse(m_option[0]);
                _userData.gameData.chapter = chapter;
                // The chapter is mirrored into Flags[84], where checkAdvFlags can compare it.
                _userData.Flags[0x54] = chapter;
                break;
        }
        return -1;
    }

    public int setRouteData()
    {
        // Parsed before the phase test, so a non-numeric option throws in any phase; only Pre
        // stores it. checkRoute reads the values 1 and 2.
        int route = int.Parse(m_option[0]);

        switch (m_type)
        {
            case coreEventClassBase.EventType.Pre:
                _userData.gameData.route = route;

                break;
        }
        return -1;
    }

    public int checkScenarioLog()
    {
        if (m_type != 0)
        {
            return -1;
        }
        // Returns 0 when the current save's scene log holds the scene named in option 0.
        if (_avgDataUser.CheckSceneLog(m_option[0]))
        {
            return 0;
        }
        return -1;
    }

    public int decheckScenarioLog()
    {
        // Inverse test of the save's scene log, limited to the Pre phase.
        return (m_type == coreEventClassBase.EventType.Pre && !_avgDataUser.CheckSceneLog(m_option[0])) ? 0 : -1;
    }

    public int eraseScenarioLog()
    {
        _userData.OnDataResetData(null);
        return -1;
    }

    public int checkSystemScenarioLog()
    {
        coreEventClassBase.EventType type = this.m_type;
        // Reads the system-wide scene log rather than _avgDataUser's.
        return ((type == 0) && this._systemData.avgDataControl.GetSceneLogCheck(this.m_option[0])) ? 0 : -1;
    }

    public int decheckSystemScenarioLog()
    {
        coreEventClassBase.EventType type = this.m_type;
        return ((type == 0) && !this._systemData.avgDataControl.GetSceneLogCheck(this.m_option[0])) ? 0 : -1;
    }

    public int enableSelect()
    {
        if (m_type != 0)
        {
            return -1;
        }
        // Nothing happens unless the scene in option 0 is logged. Options after the first map
        // one-to-one onto the current cut's choices: option i sets choice i-1, "true" enables,
        // "none" leaves it, any other text disables. Example: options "true","none","no" after the
        // scene enable choice 0, leave choice 1 and disable choice 2.
        if (_avgDataUser.CheckSceneLog(m_option[0]))
        {
            for (int i = 1; i < m_option.Count; i++)
            {
                if (m_option[i] != "none")
                {
                    m_stage.select[i - 1].enable = (m_option[i] == "true") ? true : false;
                }
            }
        }
        return -1;
    }

    public int checkSlgRankSover()
    {
        switch (m_type)
        {
            case coreEventClassBase.EventType.Pre:
                // Returns -1 at once while Flags[150] is 1.
                if (_userData.Flags[150] == 1)
                {
                    return -1;
                }

                int num = int.Parse(m_option[0]);
                int num2 = 0;
                // The enumerator loop only counts the missions, so num2 ends equal to the list's
                // length.
                using (List<DataSet.MissionInfo>.Enumerator enumerator = GameDatas.Instance.userData.forceData.missions.GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        num2++;
                    }
                }
                // An option index at or past the end returns -1, e.g. option "3" with three
                // missions.
                if (num2 <= num)
                {
                    return -1;
                }

                string rank = GameDatas.Instance.userData.forceData.missions[num].rank;
                // ランクチェック
                switch (rank)
                {
                    // Ranks "S", "S+" and "S++" return -1; any other rank string returns 0.
                    case "S":
                    case "S+":
                    case "S++":
                        return -1;
                    default:
                        return 0;
                }

            case coreEventClassBase.EventType.Post:
                break;
        }
        return -1;
    }

    public int addUnitTitle()
    {
        switch (m_type)
        {
            case coreEventClassBase.EventType.Pre:
                // Options 0 and 1 are unit ids whose first character is dropped and the rest
                // parsed as an inclusive numeric range; options 2 and 3 are title indices.
                // Example: "m1039" to "m1041" visits m1039, m1040 and m1041, each rebuilt as "m"
                // plus four digits.
                int index = int.Parse(m_option[0].Substring(1));
                // The upper bound is re-parsed on every pass, and each Find predicate below parses
                // its option again for every element compared.
                while (index <= int.Parse(m_option[1].Substring(1)))
                {
                    string unitId = "m" + index.ToString("0000");
                    DataSet.UnitData data = _userData.UnitData.player.Find(
                        delegate(DataSet.UnitData a)
                        {
                            return a.id == unitId;
                        }
                    );
                    DataSet.TitleDataSet titelSkill = _userData.titelData.Find(
                        delegate(DataSet.TitleDataSet b)
                        {
                            return b.index == int.Parse(m_option[2]);
                        }
                    );
                    DataSet.TitleDataSet titelSkill2 = _userData.titelData.Find(
                        delegate(DataSet.TitleDataSet c)
                        {
                            return c.index == int.Parse(m_option[3]);
                        }
                    );
                    // A unit gets titles only if it and both titles exist; the notice is queued
                    // only for units whose barrack is 0 or 1.
                    if (((data != null) && (titelSkill != null)) && (titelSkill2 != null))
                    {
                        data.SetSkillTitleSkill(0, titelSkill.index, titelSkill);
                        data.SetSkillTitleSkill(1, titelSkill2.index, titelSkill2);
                        if ((data.barrack == 0) || (data.barrack == 1))
                        {
                            InformationCutinControl.QueueInfo(data.unique + "は新たな力を手に入れた！,2," + data.image1[0] + ",se/SE0805_comedy.09", null, "cut3");
                        }
                    }
                    index++;
                }
                break;
        }
        return -1;
    }

    public int delUnitTitle()
    {
        switch (m_type)
        {
            case coreEventClassBase.EventType.Pre:
                int index = int.Parse(m_option[0].Substring(1));
                while (index <= int.Parse(m_option[1].Substring(1)))
                {
                    string unitId = "m" + index.ToString("0000");
                    DataSet.UnitData data = _userData.UnitData.player.Find(
                        delegate(DataSet.UnitData a)
                        {
                            return (a.id == unitId);
                        }
                    );
                    // Same range rules as addUnitTitle; found units lose all skill titles, and
                    // units with barrack 0 or 1 get a notice queued.
                    if (data != null)
                    {
                        data.DelSkillTitleAll();
                        if ((data.barrack == 0) || (data.barrack == 1))
                        {
                            InformationCutinControl.QueueInfo(data.unique + "はありのままの姿となった！,2,"
                                + data.image1[0] + ",se/SE0805_comedy.09", null, "cut3");
                        }
                    }
                    index++;
                }
                break;
        }
        return -1;
    }

    public int memberInitialization()
    {
        // Looks at m1006 first and then m1005, and runs in every phase.
        DataSet.UnitData[] dataArray = new DataSet.UnitData[] { this._userData.UnitData.player.Find(delegate (DataSet.UnitData a) {
            return a.id == "m1006";
        }), this._userData.UnitData.player.Find(delegate (DataSet.UnitData a) {
            return a.id == "m1005";
        }) };
        foreach (DataSet.UnitData data in dataArray)
        {
            // The first unit with barrack 0 or 1 ends the call with no change; the first with a
            // larger barrack is reset to 0 and also ends it. Only a negative barrack moves on to
            // the next unit. Example: m1006 at -1 and m1005 at 2 leaves m1005 at 0.
            if ((data.barrack == 0) || (data.barrack == 1))
            {
                return -1;
            }
            if (0 < data.barrack)
            {
                data.barrack = 0;
                return -1;
            }
        }
        return -1;
    }

    public int removeHero()
    {
        if (m_type != 0)
        {
            return -1;
        }
        // Works on category 0 units whose barrack is 0 or 1; others are skipped.
        List<DataSet.UnitData> list = _userData.UnitData.player.FindAll(
            delegate(DataSet.UnitData a)
            {
                return a.category == 0;
            }
        );
        foreach (DataSet.UnitData current in list)
        {
            if ((current.barrack != 0) && (current.barrack != 1))
            {
                continue;
            }
            string id = current.id;
            // Variant ids hand their place back to their base unit, removing that base from
            // divisions with removeFlg true, then fall through to the removal below; base ids go
            // straight to the removal. m1031, m1035, m1037 and m1038 only switch, without removal,
            // and continue; any other id, m1000 included, is left as it is by the loop.
            switch(id){
                case "m1001":
                case "m1002":
                    this.SwitchUnitRestart(current, _userData.UnitData.player.Find(delegate(DataSet.UnitData a) {
                            return a.id == "m1000"; 
                        }),true
                    );
                    break;
                case "m1012":
                case "m1013":
                    this.SwitchUnitRestart(current, _userData.UnitData.player.Find(delegate(DataSet.UnitData a) {
                            return a.id == "m1011"; 
                        }),true
                    );
                    break;
                case "m1015":
                case "m1016":
                    this.SwitchUnitRestart(current, _userData.UnitData.player.Find(delegate(DataSet.UnitData a) {
                            return a.id == "m1014"; 
                        }),true
                    );
                    break;
                case "m1018":
                case "m1019":
                    this.SwitchUnitRestart(current, _userData.UnitData.player.Find(delegate(DataSet.UnitData a) {
                            return a.id == "m1017"; 
                        }),true
                    );
                    break;
                case "m1021":
                case "m1022":
                    this.SwitchUnitRestart(current, _userData.UnitData.player.Find(delegate(DataSet.UnitData a) {
                            return a.id == "m1020"; 
                        }),true
                    );
                    break;
                case "m1024":
                case "m1025":
                case "m1026":
                case "m1027":
                    this.SwitchUnitRestart(current, _userData.UnitData.player.Find(delegate(DataSet.UnitData a) {
                            return a.id == "m1023"; 
                        }),true
                    );
                    break;
                case "m1011":
                case "m1014":
                case "m1017":
                case "m1020":
                case "m1023":
                    break;
                case "m1031":
                    this.SwitchUnitRestart(current, _userData.UnitData.player.Find(delegate(DataSet.UnitData a) {
                            return a.id == "m1030"; 
                        }),false
                    );
                    continue;
                case "m1035":
                case "m1037":
                case "m1038":
                    this.SwitchUnitRestart(current, _userData.UnitData.player.Find(delegate(DataSet.UnitData a) {
                            return a.id == "m1036"; 
                        }),false
                    );
                    continue;
                default :
                    continue;
            }
            // Units reaching here are taken out of divisions, set off standby, stripped of
            // equipment and given barrack 2.
            if (current.id != "m1000")
            {
                _userData.Divisions.RemovePlayerUnit(current);
                current.standby = 0;
                current.RemoveEquipAll();
            }
            current.barrack = 2;
        }
        // m1000's barrack is set to 0 after the loop, whatever the loop did.
        _userData.UnitData.player.Find(delegate(DataSet.UnitData a) {
                return a.id == "m1000"; 
            }).barrack = 0;
        return -1;
    }

    public void SwitchUnitRestart(DataSet.UnitData ud, DataSet.UnitData ud2, bool removeFlg)
    {
        // Does nothing unless both units are non-null. ud is read through player[ud.index], so
        // this relies on each unit's index being its position in the player list.
        if ((ud != null) && (ud2 != null))
        {
            // If ud sits in a division and both indices and the division number are in range, that
            // division swaps ud's slot over to ud2; if ud has no division, ud2.SetSwitch(ud) is
            // called instead.
            if (this._userData.UnitData.player[ud.index].division > HDDataSetDef.NONDIVISION)
            {
                if (((((ud.index > HDDataSetDef.NONINDEX) && (ud.index < this._userData.UnitData.player.Count)) && (ud2.index > HDDataSetDef.NONINDEX)) && ((ud2.index < this._userData.UnitData.player.Count) && (this._userData.UnitData.player[ud.index].division > HDDataSetDef.NONDIVISION))) && (this._userData.UnitData.player[ud.index].division < this._userData.Divisions.player.Count))
                {
                    this._userData.Divisions.player[this._userData.UnitData.player[ud.index].division].SwitchUnit(ud.index, ud2.index);
                }
            }
            else if (this._userData.UnitData.player[ud.index].division == HDDataSetDef.NONDIVISION)
            {
                ud2.SetSwitch(ud);
            }
            // With removeFlg, ud2's barrack is raised by 2 and ud2 is removed from divisions;
            // removeHero passes true for most variants, clearBonusSkill and changeHeroCondition
            // pass false.
            if (removeFlg)
            {
                ud2.barrack += 2;
                this._userData.Divisions.RemovePlayerUnit(ud2);
            }
        }
    }

    public int isCantGoTrueEnd()
    {
        int num = 0;
        switch (m_type)
        {
            case coreEventClassBase.EventType.Pre:
                // Returns -1 only when every condition holds: law plus chaos at least 45 (0x2d),
                // Flags[83] equal to 4, Flags[51] equal to 1, Flags[1] to Flags[5] each at least
                // 5, and system Flags[1] equal to 1; otherwise 0. Example: law 20 and chaos 25
                // meets the first test. Phases other than Pre return -1.
                if ((0x2d <= (this._userData.gameData.law + this._userData.gameData.chaos)) 
                        && (this._userData.Flags[0x53] == 4)
                        && (this._userData.Flags[0x33] == 1) 
                        && ((5 <= this._userData.Flags[1]) && (5 <= this._userData.Flags[2]) 
                            && ((5 <= this._userData.Flags[3]) && (5 <= this._userData.Flags[4]) 
                                && (5 <= this._userData.Flags[5]))) 
                        && (this._systemData.Flags[1] == 1))
                {
                    num = -1;
                }
                else
                {
                    num = 0;
                }
                return num;
            case coreEventClassBase.EventType.Post:
                break;
        }
        return -1;
    }

    public int goddesIsNotMember()
    {
        int num = 0;
        switch (m_type)
        {
            case coreEventClassBase.EventType.Pre:
                DataSet.UnitData data = this._userData.UnitData.player.Find(
                    delegate(DataSet.UnitData a)
                    {
                        return a.id == m_option[0];
                    }
                );
                // Returns -1 when the unit named by option 0 exists with a barrack of 0 or more,
                // and 0 when it is missing or negative; other phases return -1.
                if ((data != null) && (0 <= data.barrack))
                {
                    num = -1;
                    break;
                }
                return num;
        }
        return -1;
    }

    public int clearBonusSkill()
    {
        int num3;
        DataSet.UnitData data;
        DataSet.UnitData data2;
        // Runs in every phase. Option 0 of "0" hands titles to eligible units, "1" handles the
        // m1006/m1010 case, and any other value returns 0.
        if (m_option[0] != "0")
        {
            if (m_option[0] == "1")
            {
                // Acts when Flags[110] is positive and m1006 or m1010 has a negative barrack: both
                // get barrack 2 and m1005's place is switched to m1006 without removal, returning
                // -1; otherwise control falls through to return 0.
                if ((0 < this._userData.Flags[110]) 
                        && (((this._userData.UnitData.player.Find(delegate(DataSet.UnitData a) {
                                    return a.id == "m1006"; 
                                }
             )).barrack < 0) || ((this._userData.UnitData.player.Find(delegate(DataSet.UnitData a) {
                                return a.id == "m1010"; 
                            }
         )).barrack < 0)))
                {
                    data = this._userData.UnitData.player.Find(delegate(DataSet.UnitData a) {
                        return a.id == "m1006"; 
                    }
             );
                    data2 = this._userData.UnitData.player.Find(delegate(DataSet.UnitData a) {
                        return a.id == "m1010"; 
                    }
             );
                    data.barrack = 2;
                    data2.barrack = 2;
                    this.SwitchUnitRestart(this._userData.UnitData.player.Find(delegate(DataSet.UnitData a) {
                        return a.id == "m1005"; 
                    }
             ), data, false);
                    return -1;
                }
            }
        }
        else
        {
            List<DataSet.UnitData> list = this._userData.UnitData.player.FindAll(delegate(DataSet.UnitData a) {
                return a.category == 0; 
            }
         );
            num3 = 0;
            bool nightMareProcess = false;
            // With option 1 of "1" only the nightmare units are handled, and only at difficulty 5,
            // any other difficulty returning 0 at once; any other option 1 handles the
            // non-nightmare units.
            if (m_option[1] == "1")
            {
                if (this._userData.gameData.difficulty != 5)
                {
                    return 0;
                }
                nightMareProcess = true;
            }
            foreach (DataSet.UnitData data3 in list)
            {
                num3 += this.setSubUnitTitle(data3, nightMareProcess);
            }
            // Returns -1 when at least one unit received titles, 0 when none did.
            if (0 < num3)
            {
                return -1;
            }
        }
        return 0;
    }

    public int setSubUnitTitle(DataSet.UnitData ud, bool isNightMareProcess)
    {
        // Skips units with a negative barrack or an already filled first title slot, so existing
        // titles are never overwritten.
        if ((ud.barrack < 0) || (ud.skillTitle[0].id != string.Empty))
        {
            return 0;
        }
        int title1 = -1;
        int title2 = -1;
        bool isNightMareUnit = false;
        // Each listed id has a fixed pair of title indices, and six are marked for the nightmare
        // pass. Example: m1040 gets 540 and 541 in the normal pass but nothing in the nightmare
        // pass, while m1053 is handled only in the nightmare pass. Unlisted ids return 0.
        switch (ud.id)
        {
            case "m1032":
                title1 = 556;
                title2 = 557;
                break;

            case "m1034":
                title1 = 576;
                title2 = 577;
                break;

            case "m1039":
                title1 = 538;
                title2 = 539;
                break;

            case "m1040":
                title1 = 540;
                title2 = 541;
                break;

            case "m1041":
                title1 = 542;
                title2 = 543;
                break;

            case "m1042":
                title1 = 544;
                title2 = 545;
                break;

            case "m1044":
                title1 = 546;
                title2 = 547;
                break;

            case "m1046":
                title1 = 548;
                title2 = 549;
                break;

            case "m1048":
                title1 = 550;
                title2 = 551;
                break;

            case "m1049":
                title1 = 552;
                title2 = 553;
                break;

            case "m1050":
                title1 = 554;
                title2 = 555;
                break;

            case "m1051":
                title1 = 558;
                title2 = 559;
                break;

            case "m1052":
                title1 = 560;
                title2 = 561;
                break;

            case "m1007":
                isNightMareUnit = true;
                title1 = 574;
                title2 = 575;
                break;

            case "m1053":
                isNightMareUnit = true;
                title1 = 562;
                title2 = 563;
                break;

            case "m1054":
                isNightMareUnit = true;
                title1 = 564;
                title2 = 565;
                break;

            case "m1055":
                isNightMareUnit = true;
                title1 = 566;
                title2 = 567;
                break;

            case "m1056":
                isNightMareUnit = true;
                title1 = 568;
                title2 = 569;
                break;

            case "m1057":
                isNightMareUnit = true;
                title1 = 570;
                title2 = 571;
                break;

            default:
                return 0;
        }
        if (isNightMareProcess != isNightMareUnit)
        {
            return 0;
        }
        DataSet.TitleDataSet set = this._userData.titelData.Find(
            delegate(DataSet.TitleDataSet b)
            {
                return b.index == title1;
            }
        );
        DataSet.TitleDataSet set2 = this._userData.titelData.Find(
            delegate(DataSet.TitleDataSet c)
            {
                return c.index == title2;
            }
        );
        // Returns 1 only when both titles exist and were set.
        if ((set != null) && (set2 != null))
        {
            ud.SetSkillTitleSkill(0, set.index, set);
            ud.SetSkillTitleSkill(1, set2.index, set2);
            return 1;
        }
        return 0;
    }

    public int checkClearBonus()
    {
        switch (this.m_type)
        {
            case coreEventClassBase.EventType.Pre:
                // Returns 0 without changes when difficulty is below option 0 or difficulty2 is
                // below option 1.
                if (this._userData.gameData.difficulty < int.Parse(this.m_option[0]))
                {
                    return 0;
                }
                if (this._userData.gameData.difficulty2 < int.Parse(this.m_option[1]))
                {
                    return 0;
                }
                List<string> list = new List<string>();
                // Option 0 from "1" to "5" picks one bonus unit; with option 0 of "0", option 1
                // picks instead, "5" adding two units.
                switch (this.m_option[0])
                {
                    case "1":
                        list.Add("m1052");
                        break;

                    case "2":
                        list.Add("m1049");
                        break;

                    case "3":
                        list.Add("m1050");
                        break;

                    case "4":
                        list.Add("m1041");
                        break;

                    case "5":
                        list.Add("m1042");
                        break;
                }
                if (this.m_option[0] == "0")
                {
                    switch (this.m_option[1])
                    {
                        case "1":
                            list.Add("m0249");
                            break;

                        case "2":
                            list.Add("m0250");
                            break;

                        case "3":
                            list.Add("m0251");
                            break;

                        case "4":
                            list.Add("m1032");
                            break;

                        case "5":
                            list.Add("m1034");
                            list.Add("m1057");
                            break;
                    }
                }
                int num = 0;
                using (List<string>.Enumerator enumerator = list.GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        string nextUnit = enumerator.Current;
                        DataSet.UnitData data = this._userData.UnitData.player.Find(
                            delegate(DataSet.UnitData a)
                            {
                                return a.id == nextUnit;
                            }
                        );
                        // Only units not already at barrack 0 or 1 join: barrack becomes 0, health
                        // is refilled and the result becomes -1.
                        if ((data != null) && ((data.barrack != 0) && (data.barrack != 1)))
                        {
                            data.barrack = 0;
                            // Experience comes from the level of the first of m1000, m1001, m1002
                            // with barrack 0 or 1, as 10·(level-1)². Example: level 11 gives 1000.
                            // If none qualifies, exp is left unchanged.
                            foreach (string str in new string[] { "m1000", "m1001", "m1002" })
                            {
                                string nowHero = str;
                                DataSet.UnitData data2 = this._userData.UnitData.player.Find(
                                    delegate(DataSet.UnitData a)
                                    {
                                        return a.id == nowHero;
                                    }
                                );
                                if ((data2.barrack == 0) || (data2.barrack == 1))
                                {
                                    data.exp = 10 * (data2.level - 1) * (data2.level - 1);
                                    break;
                                }
                            }
                            data.hp.now = data.hp.max;
                            num = -1;
                        }
                    }
                    // Returns -1 if any unit joined, otherwise 0.
                    return num;
                }

            case coreEventClassBase.EventType.Post:
                break;
        }
        return -1;
    }

    public int changeHeroCondition()
    {
        int num = 0;
        switch (m_type)
        {
            case coreEventClassBase.EventType.Pre:
                // Option 0 names the target unit, and its group comes from getHeroUnitList; every
                // path of this handler returns 0.
                List<string> heroUnitList = this.getHeroUnitList(this.m_option[0]);
                DataSet.UnitData data = this._userData.UnitData.player.Find(
                    delegate(DataSet.UnitData a)
                    {
                        return a.id == m_option[0];
                    }
                );
                if ((data != null) && (0 <= data.barrack))
                {
                    using (List<string>.Enumerator enumerator = heroUnitList.GetEnumerator())
                    {
                        while (enumerator.MoveNext())
                        {
                            string unitId = enumerator.Current;
                            DataSet.UnitData data2 = this._userData.UnitData.player.Find(
                                delegate(DataSet.UnitData a)
                                {
                                    return a.id == unitId;
                                }
                            );
                            // The first group member with barrack 0 or 1 is made ready (standby 0,
                            // full health). If that member is the target, nothing more happens;
                            // otherwise the target is made ready too and takes the member's place
                            // through SwitchUnitRestart without removal.
                            if ((data2 != null) && (((data2.barrack == 0) || (data2.barrack == 1))))
                            {
                                data2.standby = 0;
                                data2.hp.now = data2.hp.max;
                                if (data2.id == this.m_option[0])
                                {
                                    break;
                                }
                                data.standby = 0;
                                data.hp.now = data.hp.max;
                                this.SwitchUnitRestart(data2, data, false);
                                break;
                            }
                        }
                        return num;
                    }
                }
                return num;
            case coreEventClassBase.EventType.Post:
                break;
        }
        return 0;
    }

    public List<string> getHeroUnitList(string goddesId)
    {
        List<string> list = new List<string>();
        // Picks the group by m_option[0] and lists all its ids whichever member was named; an id
        // outside every group yields an empty list. changeHeroCondition uses the first active
        // member in this order.
        switch (this.m_option[0])
        {
            case "m1000":
            case "m1001":
            case "m1002":
                list.Add("m1000");
                list.Add("m1001");
                list.Add("m1002");
                break;

            case "m1011":
            case "m1012":
            case "m1013":
                list.Add("m1011");
                list.Add("m1012");
                list.Add("m1013");
                break;

            case "m1014":
            case "m1015":
            case "m1016":
                list.Add("m1014");
                list.Add("m1015");
                list.Add("m1016");
                break;

            case "m1017":
            case "m1018":
            case "m1019":
                list.Add("m1017");
                list.Add("m1018");
                list.Add("m1019");
                break;

            case "m1020":
            case "m1021":
            case "m1022":
                list.Add("m1020");
                list.Add("m1021");
                list.Add("m1022");
                break;

            case "m1023":
            case "m1024":
            case "m1025":
            case "m1026":
            case "m1027":
                list.Add("m1023");
                list.Add("m1024");
                list.Add("m1025");
                list.Add("m1026");
                list.Add("m1027");
                break;

            case "m1009":
            case "m1010":
                list.Add("m1009");
                list.Add("m1010");
                break;

            case "m1036":
            case "m1035":
                list.Add("m1036");
                list.Add("m1035");
                break;
        }
        return list;
    }

    public int setHeroCondition()
    {
        // loadExchangeItem runs first in any phase; the rest needs Flags[160] set and the zero or
        // Load phase.
        this.loadExchangeItem();
        if (this._userData.Flags[160] == 0)
        {
            return -1;
        }
        if ((this.m_type != 0) && (this.m_type != coreEventClassBase.EventType.Load))
        {
            return -1;
        }
        int startUnit = 0;
        int unitCount = 0;
        // Flags[199] picks a run of unit indices: 0 gives 560..562, 1 gives 571..573, 5 gives
        // 583..587, 9 gives 595..596, 11 gives 569..570; an unlisted value leaves the count at 0
        // and so an empty list.
        switch (this._userData.Flags[0xc7])
        {
            case 0:
                startUnit = 560;
                unitCount = 3;
                break;

            case 1:
                startUnit = 0x23b;
                unitCount = 3;
                break;

            case 2:
                startUnit = 0x23e;
                unitCount = 3;
                break;

            case 3:
                startUnit = 0x241;
                unitCount = 3;
                break;

            case 4:
                startUnit = 580;
                unitCount = 3;
                break;

            case 5:
                startUnit = 0x247;
                unitCount = 5;
                break;

            case 9:
                startUnit = 0x253;
                unitCount = 2;
                break;

            case 11:
                startUnit = 0x239;
                unitCount = 2;
                break;
        }
        // Selection uses each unit's index field, not its id, keeping indices in [startUnit,
        // startUnit + unitCount).
        List<DataSet.UnitData> list = this._userData.UnitData.player.FindAll(delegate(DataSet.UnitData a) {
            if (startUnit <= a.index)
            {
                return (a.index < (startUnit + unitCount));
            }
            return false;
        }
     );
        int num5 = 0;
        int index = 0;
        string[] strArray = new string[] { "０", "１", "２", "３", "４", "５", "６", "７" };
        // The target cut is the one with choices whose window text is "setHeroCondition_" followed
        // by Flags[199].
        avgViewControlData data = this.m_cuts.cuts.Find(delegate(avgViewControlData a) {
            return (a.select.Count > 0) 
                && (a.window.text == ("setHeroCondition_" + this._userData.Flags[0xc7].ToString()));
        }
     );
        if (data != null)
        {
            using (List<avgViewSelectData>.Enumerator enumerator = data.select.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    avgViewSelectData current = enumerator.Current;
                    // Walks choices and units together by position, up to the unit count or seven.
                    // A unit with a negative barrack leaves its choice untouched, and num5 counts
                    // only shown units, so labels and main images stay consecutive. Example: if
                    // the second of three units is negative, choice 0 shows "１", choice 1 is
                    // untouched, choice 2 shows "２" and uses main image 1.
                    if ((index != list.Count) && (index != 7))
                    {
                        if (0 <= list[index].barrack)
                        {
                            current.text = strArray[num5 + 1] + "．" + list[index].unique;
                            if (num5 < data.mainimage.Count)
                            {
                                data.mainimage[num5].image = "unit/" + list[index].image1[0];
                            }
                            current.enable = true;
                            num5++;
                        }
                        index++;
                        continue;
                    }
                    break;
                }
                // preWait grows by 0.3 per unit after the first, from 0.5: three units give 1.1.
                data.preWait = (float)(((list.Count - 1) * 0.3) + 0.5);
                // The first message is used when fewer units were shown than the run holds, the
                // second when all were.
                if (num5 < unitCount)
                {
                    data.window.text = this.CHARNAME[this._userData.Flags[0xc7]] + "には、まだ可能性が残されている……";
                }
                else
                {
                    data.window.text = "これが、" + this.CHARNAME[this._userData.Flags[0xc7]] + "の見出した可能性……";
                }
                // With only one unit shown, the choices are removed and disabled, the single image
                // is placed at (0, -120), and its first move target, if any, at (0, -20).
                if (num5 == 1)
                {
                    data.select = new List<avgViewSelectData>();
                    data.select_enable = false;
                    data.mainimage[0].transform.position.x = 0f;
                    data.mainimage[0].transform.position.y = -120f;
                    if (0 < data.mainimage[0].moveData.Count)
                    {
                        data.mainimage[0].moveData[0].transform.position.x = 0f;
                        data.mainimage[0].moveData[0].transform.position.y = -20f;
                    }
                }
            }
        }
        return -1;
    }

    
    public int actDebug()
    {
        if (m_type != 0)
        {
            return -1;
        }
        string unitId = string.Empty;
        // Option 0 picks the debug action; several actions rewrite m_option in place and then call
        // another handler, which reads the shifted options.
        switch (this.m_option[0])
        {
            case "1":
                // Shifts options left so the operator is at 0 and the value at 1, then applies
                // them to resource slots 0 to 3. Example: "1","+=","100" becomes "+=","100","100"
                // and adds 100 to each of the four.
                this.m_option[0] = this.m_option[1];
                this.m_option[1] = this.m_option[2];
                this.setFoodCalc();
                this.setManaCalc();
                this.setMaterialCalc();
                this.setMoneyCalc();
                break;

            case "1.5":
                // Raises the limit of resource slots 0 to 2 to 10,000,000 (0x989680).
                this._userData.forceData.resource[0].limit = 0x989680;
                this._userData.forceData.resource[1].limit = 0x989680;
                this._userData.forceData.resource[2].limit = 0x989680;
                break;

            case "2":
                // setTurnCountCalc reads option 1, so the turn becomes the value passed in option
                // 1; when the call came with option 0 only, the appended "999" becomes that value.
                this.m_option[0] = "=";
                this.m_option.Add("999");
                this.setTurnCountCalc();
                break;

            case "3":
                {
                    int num = 0;
                    // Sets each medal entry, by position, to HDDataSetDef.MAXMEDALS.
                    foreach (int num2 in GameDatas.Instance.userData.forceData.medals)
                    {
                        GameDatas.Instance.userData.forceData.medals[num] = HDDataSetDef.MAXMEDALS;
                        num++;
                    }
                    break;
                }
            case "4":
                // Sets the system flags configSlgLevel tests, one step per call by difficulty:
                // difficulty 0 sets Flags[6] when Flags[1], [3] and [6] are 0; difficulty 4 sets
                // Flags[1] when Flags[1] and [3] are 0; difficulty 5 sets Flags[7] and, if
                // Flags[1] and [3] are 0, Flags[1].
                if (((this._userData.gameData.difficulty == 0) 
                        && ((this._systemData.Flags[1] == 0) 
                            && (this._systemData.Flags[3] == 0))) 
                        && (this._systemData.Flags[6] == 0))
                {
                    this._systemData.Flags[6] = 1;
                }
                else
                {
                    if (((this._userData.gameData.difficulty == 4) 
                            && (this._systemData.Flags[1] == 0) 
                            && (this._systemData.Flags[3] == 0)))
                    {
                        this._systemData.Flags[1] = 1;
                        break;
                    }
                    if (((this._userData.gameData.difficulty == 5) 
                            && (this._systemData.Flags[7] == 0)))
                    {
                        this._systemData.Flags[7] = 1;
                        if ((this._systemData.Flags[1] == 0) 
                                && (this._systemData.Flags[3] == 0))
                        {
                            this._systemData.Flags[1] = 1;
                        }
                    }
                }
                break;

            case "5":
                break;

            case "6":
                {
                    // Visits ids m0000..m0559 and m1000..m1059; a barrack of 2, 3 or 4 drops by 2
                    // and any other value becomes 0. Example: 3 becomes 1, -1 becomes 0.
                    for (int index = 0; index < 560; index++)
                    {
                        unitId = "m" + index.ToString("0000");
                        DataSet.UnitData data = this._userData.UnitData.player.Find(
                            delegate(DataSet.UnitData a)
                            {
                                return (a.id == unitId);
                            }
                        );
                        if (data != null)
                        {
                            data.barrack = ((1 < data.barrack) && (data.barrack < 5)) ?
                                data.barrack - 2 : 0;
                        }
                    }
                    for (int i = 1000; i < 1060; i++)
                    {
                        unitId = "m" + i.ToString("0000");
                        DataSet.UnitData data2 = this._userData.UnitData.player.Find(
                            delegate(DataSet.UnitData a)
                            {
                                return (a.id == unitId);
                            }
                        );
                        if (data2 != null)
                        {
                            data2.barrack = ((1 < data2.barrack) && (data2.barrack < 5)) ?
                                data2.barrack - 2 : 0;
                        }
                    }
                    break;
                }
            case "7":
                {
                    for (int j = 0; j < 560; j++)
                    {
                        unitId = "m" + j.ToString("0000");
                        DataSet.UnitData data3 = this._userData.UnitData.player.Find(
                            delegate(DataSet.UnitData a)
                            {
                                return (a.id == unitId);
                            }
                        );
                        if ((data3 != null) && (0 <= data3.barrack))
                        {
                            // Keeps the rank's multiple of three and replaces the remainder with
                            // option 1: rank 7 with "2" becomes 8.
                            data3.rank = (data3.rank / 3 * 3) + int.Parse(this.m_option[1]);
                        }
                    }

                    for (int k = 1000; k < 1060; k++)
                    {
                        unitId = "m" + k.ToString("0000");
                        DataSet.UnitData data4 = this._userData.UnitData.player.Find(
                            delegate(DataSet.UnitData a)
                            {
                                return (a.id == unitId);
                            }
                        );
                        if ((data4 != null) && (0 <= data4.barrack))
                        {
                            data4.rank = (data4.rank / 3 * 3) + int.Parse(this.m_option[1]);
                        }
                    }
                    break;
                }
            case "8":
                {
                    // Target experience is 10·(L-1)² for the level L in option 1, the same formula
                    // as checkClearBonus; each unit with barrack 0 or more gets the smaller of
                    // this and its growth value. Example: L 21 gives 4000.
                    int growth = 10 * (int.Parse(this.m_option[1]) - 1) * (int.Parse(this.m_option[1]) - 1);
                    for (int m = 0; m < 560; m++)
                    {
                        unitId = "m" + m.ToString("0000");
                        DataSet.UnitData data5 = this._userData.UnitData.player.Find(
                            delegate(DataSet.UnitData a)
                            {
                                return (a.id == unitId);
                            }
                        );
                        if ((data5 != null) && (0 <= data5.barrack))
                        {
                            data5.GetMaxLevel();
                            data5.exp = (data5.growth < growth) ? (data5.growth) : growth;
                            data5.hp.now = data5.hp.max;
                        }
                    }
                    for (int n = 1000; n < 1060; n++)
                    {
                        unitId = "m" + n.ToString("0000");
                        DataSet.UnitData data6 = this._userData.UnitData.player.Find(
                            delegate (DataSet.UnitData a)
                            {
                                return (a.id == unitId);
                            }
                        );
                        if ((data6 != null) && (0 <= data6.barrack))
                        {
                            data6.GetMaxLevel();
                            data6.exp = (data6.growth < growth) ? (data6.growth) : growth;
                            data6.hp.now = data6.hp.max;
                        }
                    }
                    break;
                }
            case "9":
                {
                    // Sets loyalty to option 1 for every unit with barrack 0 or more in the same
                    // two id ranges; option "10" does the same for valor.
                    int loyalty = int.Parse(this.m_option[1]);
                    for (int num7 = 0; num7 < 560; num7++)
                    {
                        unitId = "m" + num7.ToString("0000");
                        DataSet.UnitData data7 = this._userData.UnitData.player.Find(
                            delegate(DataSet.UnitData a)
                            {
                                return (a.id == unitId);
                            }
                        );
                        if ((data7 != null) && (0 <= data7.barrack))
                        {
                            data7.loyalty = loyalty;
                        }
                    }
                    for (int num8 = 1000; num8 < 1060; num8++)
                    {
                        unitId = "m" + num8.ToString("0000");
                        DataSet.UnitData data8 = this._userData.UnitData.player.Find(
                            delegate(DataSet.UnitData a)
                            {
                                return (a.id == unitId);
                            }
                        );
                        if ((data8 != null) && (0 <= data8.barrack))
                        {
                            data8.loyalty = loyalty;
                        }
                    }
                    break;
                }
            case "10":
                {
                    int valor = int.Parse(this.m_option[1]);
                    for (int num9 = 0; num9 < 560; num9++)
                    {
                        unitId = "m" + num9.ToString("0000");
                        DataSet.UnitData data9 = this._userData.UnitData.player.Find(
                            delegate(DataSet.UnitData a)
                            {
                                return (a.id == unitId);
                            }
                        );
                        if ((data9 != null) && (0 <= data9.barrack))
                        {
                            data9.valor = valor;
                        }
                    }
                    for (int num10 = 1000; num10 < 1060; num10++)
                    {
                        unitId = "m" + num10.ToString("0000");
                        DataSet.UnitData data10 = this._userData.UnitData.player.Find(
                            delegate(DataSet.UnitData a)
                            {
                                return (a.id == unitId);
                            }
                        );
                        if ((data10 != null) && (0 <= data10.barrack))
                        {
                            data10.valor = valor;
                        }
                    }
                    break;
                }
            case "11":
                foreach (DataSet.ItemDataSet set4 in this._userData.itemDatas) 
                {
                    // Items of equip type 11 whose max is 0 or less get 999; option "12" gives a
                    // max of 1 to such items of every other type except 13.
                    if ((set4.equipType.id == 11) && (set4.max <= 0))
                    {
                        set4.max = 0x3e7;//999
                    }
                }
                break;

            case "12":
                foreach (DataSet.ItemDataSet set5 in this._userData.itemDatas)
                {
                    if ((set5.equipType.id != 11) 
                            && (set5.equipType.id != 13) 
                            && (set5.max <= 0))
                    {
                        set5.max = 1;
                    }
                }
                break;

            case "13":
                // Sets the game clear count to option 1 through setGameClearCount, clamped at 0.
                this.m_option[0] = "=";
                this.setGameClearCount();
                break;

            case "14":
                // Writes option 1 into system Flags[0] to Flags[7].
                for (int i = 0; i <= 7; i++)
                {
                    _systemData.Flags[i] = int.Parse(m_option[1]);
                }
                break;

            case "15":
                {
                    int num12 = int.Parse(this.m_option[1]);
                    GameDatas.Instance.userData.Flags[0x92] = num12;
                    break;
                }
            case "16":
                this._userData.Flags[130] = int.Parse(this.m_option[1]);
                break;

            case "17":
                {
                    // Flags[139] gets a per-difficulty step (0, 5, 10, or 15 for difficulty 3 and
                    // above) times option 1 minus 2. Example: difficulty 2 with "5" stores 30;
                    // option values below 2 give zero or negative results.
                    int num13 = int.Parse(this.m_option[1]) - 2;
                    int num14 = 0;
                    switch (this._userData.gameData.difficulty)
                    {
                        case 0:
                            num14 = 0;
                            break;

                        case 1:
                            num14 = 5;
                            break;

                        case 2:
                            num14 = 10;
                            break;

                        default:
                            num14 = 15;
                            break;
                    }
                    this._userData.Flags[0x8b] = num14 * num13;
                    break;
                }
            case "18":
                {
                    int num15 = int.Parse(this.m_option[1]);
                    // Sets the static GameDatas.debugLevel, not the per-save _userData.debugLevel
                    // that setDebugFlag changes.
                    GameDatas.debugLevel = num15;
                    break;
                }
            case "19":
                {
                    int num16 = int.Parse(this.m_option[1]);
                    this._userData.Flags[0x95] = num16;
                    break;
                }
            case "20":
                {
                    int num17 = int.Parse(this.m_option[1]);
                    this._userData.Flags[0x99] = num17;
                    break;
                }
            case "23":
                {
                    int count = GameDatas.Instance.userData.gameData.scriptEvents.Count;
                    // Pads scriptEvents with false up to HDDataSetDef.GAMEDATA_SCRIPTEVENTS
                    // entries; a list already that long is left alone.
                    if (count < HDDataSetDef.GAMEDATA_SCRIPTEVENTS)
                    {
                        GameDatas.Instance.userData.gameData.scriptEvents.AddRange(HDDataSetDef.SetInitialize<bool>(HDDataSetDef.GAMEDATA_SCRIPTEVENTS - count, false));
                    }
                    break;
                }
        }
        return -1;
    }
}
