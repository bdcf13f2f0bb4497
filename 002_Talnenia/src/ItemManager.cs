/*
 * Loads the game's CSV data tables into keyed lookup maps held by one shared instance, and builds
 * item objects and translated text from them. init runs LoadCsv, which reads each table through
 * LoadData and hands the text to CsvParser. LoadData reads a loose file under the editor resource
 * folder if one exists, otherwise the packed mpq path. init then calls init on the rows of many
 * tables and builds derived indexes. Language text loads first because the game dictionary,
 * attribute and skill color loaders translate ids through getLanguageText as they read, and mCsv
 * counts finished tables so GetPercent can report load progress.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Text;
using CommonLang.IO;

public class ItemManager
{
    /// <summary>
    /// Root of the packed resource path; LoadData appends the CSV file name and hands the result to
    /// CommonLang.IO.Resource.LoadData when no loose file is found.
    /// </summary>
    protected string mMpq_ScriptPath = "mpq:///script/csv/";

    /// <summary>
    /// Language id to display text, with inline annotations already stripped by removeAnnotate. It
    /// is created by its field initializer and cleared on every initLanguage call, while the other
    /// maps are replaced by new objects when loaded.
    /// </summary>
    public ADictionary<int, string> languageMap = new ADictionary<int, string>();
    /// <summary>
    /// Outer key is gameFieldName, inner key is gameFieldEnum, and the value is the translated
    /// dictionary text.
    /// </summary>
    public ADictionary<string, ADictionary<int, string>> gameDictMap;
    public ADictionary<string, GameconfigCsv> gameConfigMap;
    public ADictionary<string, MathConfigCsv> mathConfigMap;
    public ADictionary<int, RoleProfCsv> roleProfMap;
	/// <summary>
	/// One entry per name listed in a row's comma-separated attrField, so several names can point
	/// at the same row.
	/// </summary>
	public ADictionary<string, AttrCsv> attrMap;
    /// <summary>
    /// Keyed by the row's attrText language id, not its attrEnumValue; getAttrEnumValue scans its
    /// values to search by enum.
    /// </summary>
    public ADictionary<int, AttrCsv> attrMapById;
    public ADictionary<int, ItemBaseCsv> itemBaseMap;
    public ADictionary<int, ItemDressCsv> itemDressMap;
    public ADictionary<int, ItemEquipCsv> itemEquipMap;
    public ADictionary<int, EquipStarCsv> equipStarMap;
    public ADictionary<int, EquipExtraCsv> equipExtraMap;
    public ADictionary<int, EquipGroupCsv> equipGroupMap;
    /// <summary>
    /// Outer key is equipPlace (1 to 6 are created up front), inner key is equipStrenLv.
    /// </summary>
    public ADictionary<int, ADictionary<int, EquipStrenCsv>> equipStrenMap;
    public ADictionary<int, BpNeedCsv> bpNeedMap;
    public ADictionary<int, GameHelpCsv> gameHelpMap;
    public ADictionary<int, EquipGemCsv> equipGemMap;
    public ADictionary<int, AvataSeCsv> avataSeMap;
    public ADictionary<int, MountCsv> mountMap;
    /// <summary>
    /// Filled in init, not LoadCsv, by indexing every mount row by its spallId.
    /// </summary>
    public ADictionary<int, MountCsv> mountMapBySpallId;
    public ADictionary<int, MountDomesCsv> mountDomesMap;
    public ADictionary<int, MountPromCsv> mountPromMap;
    public ADictionary<int, MountStarCsv> mountStarMap;
    public ADictionary<int, SoulCsv> soulCsvMap;
    public ADictionary<int, SoulSummonCsv> soulSummonMap;
    public ADictionary<int, SoulGrooveCsv> soulGrooveMap;
    public ADictionary<int, MailCsv> mailMap;
    public ADictionary<int, InteractCsv> interactMap;
    public ADictionary<int, SupplyCsv> supplyMap;
    public ADictionary<int, SkillTreeCsv> skillTreeMap;
    public ADictionary<int, SkillCsv> skillMap;
    /// <summary>
    /// Outer key is skillId, inner key is skillColor.
    /// </summary>
    public ADictionary<int, ADictionary<int, SkillColorCsv>> skillColorMap;
    public ADictionary<int, ChapterCsv> chapterMap;
    public ADictionary<int, LevelCsv> levelMap;
    public ADictionary<int, LevelTypeCsv> levelTypeMap;
    public ADictionary<int, EverGuardCsv> EverGuardMap;
    public ADictionary<int, TaskCsv> taskMap;
    public ADictionary<int, VipCsv> vipMap;
    public ADictionary<int, AutoShopCsv> autoShopMap;
    public ADictionary<int, PromptCsv> promptMap;
    public ADictionary<int, NoticeCsv> noticeMap;
    public ADictionary<int, SettingsCsv> settingMap;
    public ADictionary<int, PayCsv> payMap;
    /// <summary>
    /// Kept as a list in file order because no key column is given to the parser.
    /// </summary>
    public List<PayRewardCsv> payRewardList;
    public ADictionary<int, MoneyLadyCsv> moneyLadyMap;
    public ADictionary<int, SpShopCsv> spShopMap;
    public ADictionary<int, TitleCsv> titleMap;
    public ADictionary<int, ActivityCsv> activityMap;
    public ADictionary<int, DrawoffCsv> drawoffMap;
    public ADictionary<int, SignInCsv> signInMap;
    public ADictionary<int, AuctionSearchCsv> auctionSearchDict;
    public ADictionary<int, GuildLvCsv> guildLvMap;
    public ADictionary<int, GuildRankCsv> guildRankMap;
    public ADictionary<int, GuildDonateCsv> guildDonateMap;
    /// <summary>
    /// The guild donation row whose guildDonateType is 3, set during init; if several rows have
    /// that type the last one visited wins, and it stays null when none do.
    /// </summary>
    public GuildDonateCsv guildDonateTyp3;
    public ADictionary<int, GuildActiveCsv> guildActiveMap;
    public ADictionary<int, GuildLevelCsv> guildLevelMap;
    public ADictionary<int, BattleBuffCsv> battleBufferMap;
    /// <summary>
    /// Ladder reward rows grouped by ladderRewardType; the lists for types 1 and 2 are created
    /// before any row is added.
    /// </summary>
    public ADictionary<int, List<LadderRewardCsv>> ladderRewardMap;
    public ADictionary<int, LoadingTipCsv> LoadingTipCsvMap;
    public ADictionary<int, ResPartCsv> ResPartCsvMap;
    public ADictionary<int, PartCsv> partMap;
    public ADictionary<int, PropCsvRaw> propMap;
    /// <summary>
    /// Floor of 4; initEquipStarMap only raises it to the largest equipGemNum seen.
    /// </summary>
    public int maxGemCountByMaxStar = 4;
    /// <summary>
    /// Highest equipStar found in the star table; starts at 0.
    /// </summary>
    public int maxStar;
    /// <summary>
    /// Same rule as the gem count: starts at 4 and only grows to the largest equipExtraNum.
    /// </summary>
    public int maxExtraCountByMaxStar = 4;
    /// <summary>
    /// Highest vipLv among the rows that initVipMap keeps.
    /// </summary>
    public int maxVipLv;
    /// <summary>
    /// attrText of the attribute row whose attrEnumValue is 0, found while building the attribute
    /// maps.
    /// </summary>
    public int bpAttrText;
    /// <summary>
    /// Number of tables loaded so far; LoadCsv resets it to 0 and init adds one more after the row
    /// setup.
    /// </summary>
    private int mCsv;
    public ADictionary<int, OpenFunCsv> openFunMap;
    public ADictionary<int, NpcCsv> npcCsvMap;
    public ADictionary<int, SceneCsv> sceneCsvMap;
    /// <summary>
    /// Private so the class can only be reached through getInstance.
    /// </summary>
    private ItemManager()
    {

    }

    /// <summary>
    /// Created by the static field initializer; every table map except languageMap stays null until
    /// init runs.
    /// </summary>
    private static ItemManager instance = new ItemManager();
    /// <summary>
    /// Returns the single instance held in the static field.
    /// </summary>
    public static ItemManager getInstance
    {
        get
        {
            return instance;
        }
    }
    
    /// <summary>
    /// Folder relative to ProjectSystem.ApplicationdataPath that LoadData checks before the packed
    /// path, so loose CSV files on disk take precedence.
    /// </summary>
    protected string testPath = "/../../../GameEditors/UIEdit/res/script/csv/";

    /// <summary>
    /// Returns a CSV file's whole text, or null. A loose file under testPath is read first; if it
    /// does not exist, the same name is read from the packed path as bytes. In both branches
    /// CsvParser.GetEncoding picks the encoding, with UTF-8 as the fallback.
    /// </summary>
    private string LoadData(string filename)
    {
        if (string.IsNullOrEmpty(filename))
        {
            
            Debuger.LogError("ItemManager.LoadData Param Empty ");
            return null;
        }
        // Resource.FormatPath is applied to the joined folder before the file name is appended.
        string _dataPath = Resource.FormatPath(ProjectSystem.ApplicationdataPath + testPath);

        string fullPath = _dataPath + filename;
        try
        {
            // A missing file is not an error here; control falls through to the packed path below.
            if (File.Exists(fullPath))
            {
                Encoding _encoding = CsvParser.GetEncoding(fullPath, Encoding.UTF8);
                StreamReader sr = new StreamReader(fullPath, _encoding);
                string text = sr.ReadToEnd();
                sr.Close();
                return text;
            }
        }
        catch (System.Exception e)
        {
            // Any exception while reading the loose file returns null at once, without trying the
            // packed path.
            Debuger.LogWarning(e);
            return null;
        }

        // Fallback location: mMpq_ScriptPath followed by the same file name.
        string mpqPath = mMpq_ScriptPath + filename;
        byte[] fileBuffer = CommonLang.IO.Resource.LoadData(mpqPath);
		if (fileBuffer!=null) {
			Encoding _encoding = CsvParser.GetEncoding(fileBuffer, Encoding.UTF8);
			// IsBOM gives the number of leading bytes to skip, so the decoded text starts after
			// any byte order mark.
			int _bom = CsvParser.IsBOM(fileBuffer);
            Debuger.Log("ItemManager.LoadData From MPQ Path [FileName: ]" + mpqPath + " [EncodingName:] " + _encoding.EncodingName + " [index: ] " + _bom);
            // Example: a 100-byte buffer with a 3-byte mark decodes bytes 3 to 99, 97 bytes in
            // all.
            return _encoding.GetString(fileBuffer, _bom, fileBuffer.Length - _bom);
		}
        // Reached when neither the loose file nor the packed entry gave data.
        Debuger.LogError("ItemManager.LoadData " + mpqPath);
        return null;
    }

    /// <summary>
    /// Divisor for GetPercent.
    /// </summary>
    private int mCount = 66;

    /// <summary>
    /// Fraction of loading done, mCsv over mCount; the cast to float keeps the division from
    /// truncating to 0. Example: after the first two tables mCsv is 2, giving 2/66, about 0.03.
    /// </summary>
    public float GetPercent()
    {
        return ((float)mCsv) / mCount;
    }

    /// <summary>
    /// Loads every table in a fixed order, adding one to mCsv after each. Most tables go straight
    /// to CsvParser.LoadCSVObjectMap with the name of the key column, while tables that need
    /// grouping, derived values or filtering go through their own init method.
    /// </summary>
    private void LoadCsv()
    {
        mCsv = 0;
        // Must run before any loader that calls getLanguageText, or those lookups would fall back
        // to the bare id string.
        initLanguage("language.csv");
        mCsv++;
        initGameDictMap("gameDict.csv");
        mCsv++;
        // The second argument names the column whose value becomes the map key for each row.
        mathConfigMap = CsvParser.LoadCSVObjectMap<string, MathConfigCsv>(LoadData("mathConfig.csv"), "mathConfigName");
        mCsv++;
        gameConfigMap = CsvParser.LoadCSVObjectMap<string, GameconfigCsv>(LoadData("gameConfig.csv"), "gameConfigName");
        mCsv++;
        initAttrMap("attr.csv");
        mCsv++;
        roleProfMap = CsvParser.LoadCSVObjectMap<int, RoleProfCsv>(LoadData("roleProf.csv"), "roleProfEnumValue");
        mCsv++;
        itemBaseMap = CsvParser.LoadCSVObjectMap<int, ItemBaseCsv>(LoadData("item.csv"), "itemId");
        mCsv++;
        itemDressMap = CsvParser.LoadCSVObjectMap<int, ItemDressCsv>(LoadData("dress.csv"), "dressId");
        mCsv++;
        itemEquipMap = CsvParser.LoadCSVObjectMap<int, ItemEquipCsv>(LoadData("equip.csv"), "equipId");
        mCsv++;
        initEquipStarMap("equipStar.csv");
        mCsv++;
        equipExtraMap = CsvParser.LoadCSVObjectMap<int, EquipExtraCsv>(LoadData("equipExtra.csv"), "equipExtraId");
        mCsv++;
        equipGemMap = CsvParser.LoadCSVObjectMap<int, EquipGemCsv>(LoadData("gem.csv"), "gemId");
        mCsv++;
        equipGroupMap = CsvParser.LoadCSVObjectMap<int, EquipGroupCsv>(LoadData("equipGroup.csv"), "equipGroupId");
        mCsv++;
        initEquipStrenMap("equipStren.csv");
        mCsv++;
        bpNeedMap = CsvParser.LoadCSVObjectMap<int, BpNeedCsv>(LoadData("bpNeed.csv"), "bpNeedRoleLv");
        mCsv++;
        gameHelpMap = CsvParser.LoadCSVObjectMap<int, GameHelpCsv>(LoadData("gameHelp.csv"), "gameHelpId");
        mCsv++;
        avataSeMap = CsvParser.LoadCSVObjectMap<int, AvataSeCsv>(LoadData("avataSe.csv"), "avataSeId");
        mCsv++;
        mountMap = CsvParser.LoadCSVObjectMap<int, MountCsv>(LoadData("mount.csv"), "mountId");
        mCsv++;
        mountDomesMap = CsvParser.LoadCSVObjectMap<int, MountDomesCsv>(LoadData("mountDomes.csv"), "mountDomesLv");
        mCsv++;
        mountPromMap = CsvParser.LoadCSVObjectMap<int, MountPromCsv>(LoadData("mountProm.csv"), "mountColor");
        mCsv++;
        mountStarMap = CsvParser.LoadCSVObjectMap<int, MountStarCsv>(LoadData("mountStar.csv"), "mountStarNum");
        mCsv++;
        soulCsvMap = CsvParser.LoadCSVObjectMap<int, SoulCsv>(LoadData("soul.csv"), "soulId");
        mCsv++;
        soulSummonMap = CsvParser.LoadCSVObjectMap<int, SoulSummonCsv>(LoadData("soulSummon.csv"), "soulSummonId");
        mCsv++;
        soulGrooveMap = CsvParser.LoadCSVObjectMap<int, SoulGrooveCsv>(LoadData("soulGroove.csv"), "soulGrooveId");
        mCsv++;
        mailMap = CsvParser.LoadCSVObjectMap<int, MailCsv>(LoadData("mail.csv"), "mailId");
        mCsv++;
        supplyMap = CsvParser.LoadCSVObjectMap<int, SupplyCsv>(LoadData("supply.csv"), "supplyId");
        mCsv++;
        skillTreeMap = CsvParser.LoadCSVObjectMap<int, SkillTreeCsv>(LoadData("skillTree.csv"), "skillTreeId");
        mCsv++;
        skillMap = CsvParser.LoadCSVObjectMap<int, SkillCsv>(LoadData("skill.csv"), "skillId");
        mCsv++;
        initSkillColorMap("skillColor.csv");
        mCsv++;
        chapterMap = CsvParser.LoadCSVObjectMap<int, ChapterCsv>(LoadData("chapter.csv"), "chapterId");
        mCsv++;
        levelMap = CsvParser.LoadCSVObjectMap<int, LevelCsv>(LoadData("level.csv"), "levelId");
        mCsv++;
        levelTypeMap = CsvParser.LoadCSVObjectMap<int, LevelTypeCsv>(LoadData("levelType.csv"), "levelTypeEnum");
        mCsv++;
        EverGuardMap = CsvParser.LoadCSVObjectMap<int, EverGuardCsv>(LoadData("everGuard.csv"), "everGuardId");
        mCsv++;


        initOpenFunMap("openFun.csv");
        mCsv++;
        initNpcMap("npc.csv");
        mCsv++;
        initSceneMap("scene.csv");
        mCsv++;
        initVipMap("vip.csv");
        mCsv++;
        taskMap = CsvParser.LoadCSVObjectMap<int, TaskCsv>(LoadData("task.csv"), "taskId");
        mCsv++;
        // Keyed by itemId, so each item maps to a single auto-shop row.
        autoShopMap = CsvParser.LoadCSVObjectMap<int, AutoShopCsv>(LoadData("autoShop.csv"), "itemId");
        mCsv++;
        interactMap = CsvParser.LoadCSVObjectMap<int, InteractCsv>(LoadData("interact.csv"), "InteractID");
        mCsv++;
        promptMap = CsvParser.LoadCSVObjectMap<int, PromptCsv>(LoadData("prompt.csv"), "promptId");
        mCsv++;
        noticeMap = CsvParser.LoadCSVObjectMap<int, NoticeCsv>(LoadData("notice.csv"), "noticeId");
        mCsv++;
        settingMap = CsvParser.LoadCSVObjectMap<int, SettingsCsv>(LoadData("settings.csv"), "settingId");
        mCsv++;
        payMap = CsvParser.LoadCSVObjectMap<int, PayCsv>(LoadData("pay.csv"), "packageId");
        mCsv++;
        // Loaded as a plain list with no key column.
        payRewardList = CsvParser.LoadCSVObjectList<PayRewardCsv>(LoadData("payReward.csv"));
        mCsv++;
        moneyLadyMap = CsvParser.LoadCSVObjectMap<int, MoneyLadyCsv>(LoadData("moneyLady.csv"), "moneyLadyTimes");
        mCsv++;
        spShopMap = CsvParser.LoadCSVObjectMap<int, SpShopCsv>(LoadData("spShop.csv"), "spPayTimes");
        mCsv++;
        titleMap = CsvParser.LoadCSVObjectMap<int, TitleCsv>(LoadData("title.csv"), "titleId");
        mCsv++;
        activityMap = CsvParser.LoadCSVObjectMap<int, ActivityCsv>(LoadData("actLevel.csv"), "actLevelId");
        mCsv++;
        drawoffMap = CsvParser.LoadCSVObjectMap<int, DrawoffCsv>(LoadData("drawoff.csv"), "drawoffId");
        mCsv++;
        signInMap = CsvParser.LoadCSVObjectMap<int, SignInCsv>(LoadData("signIn.csv"), "signId");
        mCsv++;
        signInMap = CsvParser.LoadCSVObjectMap<int, SignInCsv>(LoadData("signIn.csv"), "signId");
        mCsv++;
        battleBufferMap = CsvParser.LoadCSVObjectMap<int, BattleBuffCsv>(LoadData("battleBuff.csv"), "battleBuffId");
        mCsv++;
        initLadderRewardMap("ladderReward.csv");
        mCsv++;
        // Read through LoadAuctionDict so its line endings are converted the same way as the
        // language file's.
        auctionSearchDict = CsvParser.LoadCSVObjectMap<int, AuctionSearchCsv>(LoadAuctionDict("auctionSearch.csv"), "auctionSearchId");
        mCsv++;
        // The part and guild tables pass four extra arguments to the parser.
        partMap = CsvParser.LoadCSVObjectMap<int, PartCsv>(LoadData("part.csv"), "partId", 0, 0, ',', ',');
        mCsv++;

        propMap = CsvParser.LoadCSVObjectMap<int, PropCsvRaw>(LoadData("prop.csv"), "propId");
        mCsv++;
        LoadingTipCsvMap = CsvParser.LoadCSVObjectMap<int, LoadingTipCsv>(LoadData("loadingTips.csv"), "tipsId");
        mCsv++;
        ResPartCsvMap = CsvParser.LoadCSVObjectMap<int, ResPartCsv>(LoadData("resPart.csv"), "resPartId");
        mCsv++;
        guildLvMap = CsvParser.LoadCSVObjectMap<int, GuildLvCsv>(LoadData("guildLv.csv"), "guildLv", 0, 0, ',', ',');
        mCsv++;
        guildRankMap = CsvParser.LoadCSVObjectMap<int, GuildRankCsv>(LoadData("guildRank.csv"), "guildRankSort", 0, 0, ',', ',');
        mCsv++;
        guildDonateMap = CsvParser.LoadCSVObjectMap<int, GuildDonateCsv>(LoadData("guildDonate.csv"), "guildDonateId", 0, 0, ',', ',');
        mCsv++;
        guildActiveMap = CsvParser.LoadCSVObjectMap<int, GuildActiveCsv>(LoadData("guildActive.csv"), "guildActiveId", 0, 0, ',', ',');
        mCsv++;
        guildLevelMap = CsvParser.LoadCSVObjectMap<int, GuildLevelCsv>(LoadData("guildLevel.csv"), "guildLevelId", 0, 0, ',', ',');
        mCsv++;
    }

    /// <summary>
    /// Rebuilds languageMap from the file. Line feeds become CRLF, rows are parsed keyed by id, and
    /// each text has its inline annotations stripped before being stored. The stripped text is also
    /// written back into the parsed row.
    /// </summary>
    private void initLanguage(string _filePath)
    {
        languageMap.Clear();
        string _csvText = LoadData(_filePath);
        // Needs LoadData to have returned text; a null result makes this call throw.
        _csvText = _csvText.Replace("\n", "\r\n");
        Dictionary<int, LanguageCsv> _languageMap = CsvParser.LoadCSVObjectMap<int, LanguageCsv>(_csvText, "id");
        foreach (KeyValuePair<int, LanguageCsv> kv in _languageMap)
        {
            kv.Value.Text = removeAnnotate(kv.Value.Text);
            languageMap.Add(kv.Key, kv.Value.Text);
        }
    }

    /// <summary>
    /// Reads a file and turns each LF into CRLF, returning the text for the caller to parse; used
    /// only for the auction search table.
    /// </summary>
    private string LoadAuctionDict(string _filePath)
    { 
        string _csvText = LoadData(_filePath);
        _csvText = _csvText.Replace("\n", "\r\n");
        return _csvText;
    }

    /// <summary>
    /// Rebuilds a placeholder from only its number, which is group 1 of the removeAnnotate pattern.
    /// </summary>
    MatchEvaluator fy = delegate(Match A)
    {
        return "{" + A.Groups[1] + "}";
    };
    /// <summary>
    /// Strips notes from numbered placeholders. The pattern matches a brace, optional whitespace,
    /// digits, optional whitespace, then an optional '#' note up to the closing brace. Example:
    /// "Deal { 2 #damage} to {0}" becomes "Deal {2} to {0}". Braces without digits are left alone,
    /// and null or empty input is returned unchanged.
    /// </summary>
    private string removeAnnotate(string str)
    {
        if (!string.IsNullOrEmpty(str))
        {
            // A new Regex object is built on each call.
            Regex r = new Regex("{[\\s]*([0-9]+)[\\s]*(#[^}]*)?}", RegexOptions.Singleline);
            return r.Replace(str, fy);   
        }
        return str;
    }
    
    /// <summary>
    /// Groups dictionary rows by gameFieldName: the first row with a name creates its inner map,
    /// and every row then adds its gameFieldEnum with the translated gameDictText. Example: rows
    /// (quality, 1, id 500) and (quality, 2, id 501) give gameDictMap["quality"] = {1: text of 500,
    /// 2: text of 501}.
    /// </summary>
    private void initGameDictMap(string _filePath)
    {
        gameDictMap = new ADictionary<string, ADictionary<int, string>>();
        List<GameDictCsv> _gameDictList = CsvParser.LoadCSVObjectList<GameDictCsv>(LoadData(_filePath));
        foreach (GameDictCsv _gameDictCsv in _gameDictList)
        {
            if (!gameDictMap.ContainsKey(_gameDictCsv.gameFieldName))
            {
                gameDictMap.Add(_gameDictCsv.gameFieldName, new ADictionary<int, string>());
            }
            int gameFieldEnum = _gameDictCsv.gameFieldEnum;
            string gameDictText = getLanguageText(_gameDictCsv.gameDictText);
            gameDictMap[_gameDictCsv.gameFieldName].Add(gameFieldEnum, gameDictText);
        }
    }

    /// <summary>
    /// Builds both attribute indexes in one pass and caches each row's translated name in
    /// attrTextLang. A row with a null or empty attrField can be reached only through attrMapById.
    /// </summary>
    private void initAttrMap(string _filePath)
    {
        attrMap = new ADictionary<string, AttrCsv>();
        attrMapById = new ADictionary<int, AttrCsv>();
        List<AttrCsv> _attrList = CsvParser.LoadCSVObjectList<AttrCsv>(LoadData(_filePath));
        foreach (AttrCsv _attrCsv in _attrList)
        {
            _attrCsv.attrTextLang = getLanguageText(_attrCsv.attrText);
            if (_attrCsv.attrField != null && _attrCsv.attrField.Length > 0)
            {
                // Example: attrField "atk,attack" adds the same row under "atk" and under
                // "attack".
                foreach (string _attrField in _attrCsv.attrField.Split(','))
                {
                    attrMap.Add(_attrField, _attrCsv);
                }
            }
            attrMapById.Add(_attrCsv.attrText, _attrCsv);
            // If more than one row has enum value 0, the last one read sets bpAttrText.
            if (_attrCsv.attrEnumValue == 0)
            {
                bpAttrText = _attrCsv.attrText;
            }
        }
    }

    /// <summary>
    /// Indexes star rows by equipStar while tracking the largest gem count, extra count and star
    /// seen. The two counts begin at their field defaults of 4 and are not reset here, so rows with
    /// smaller numbers never lower them. Example: gem counts 2, 3 and 5 leave maxGemCountByMaxStar
    /// at 5, while counts 2 and 3 leave it at 4.
    /// </summary>
    private void initEquipStarMap(string _filePath)
    {
        equipStarMap = new ADictionary<int, EquipStarCsv>();
        List<EquipStarCsv> _equipStarList = CsvParser.LoadCSVObjectList<EquipStarCsv>(LoadData(_filePath));
        foreach (EquipStarCsv _equipStarCsv in _equipStarList)
        {
            if (_equipStarCsv.equipGemNum > maxGemCountByMaxStar)
            {
                maxGemCountByMaxStar =  _equipStarCsv.equipGemNum;
            }
            if (_equipStarCsv.equipExtraNum > maxExtraCountByMaxStar)
            {
                maxExtraCountByMaxStar = _equipStarCsv.equipExtraNum;
            }
            if (_equipStarCsv.equipStar > maxStar)
            {
                maxStar = _equipStarCsv.equipStar;
            }
            equipStarMap.Add(_equipStarCsv.equipStar, _equipStarCsv);
        }
    }

    /// <summary>
    /// Builds the strengthen table per equipment place. Only places 1 to 6 get an inner map; rows
    /// are filed by equipPlace and keyed by equipStrenLv, and the loop adds no new places.
    /// </summary>
    private void initEquipStrenMap(string _filePath)
    {
        equipStrenMap = new ADictionary<int, ADictionary<int, EquipStrenCsv>>();
        List<EquipStrenCsv> _equipStrenList = CsvParser.LoadCSVObjectList<EquipStrenCsv>(LoadData(_filePath));
        for (int i = 1; i <= 6; i++)
        {
            equipStrenMap.Add(i, new ADictionary<int, EquipStrenCsv>());
        }
        foreach (EquipStrenCsv _equipStrenCsv in _equipStrenList)
        {
            equipStrenMap[_equipStrenCsv.equipPlace].Add(_equipStrenCsv.equipStrenLv, _equipStrenCsv);
        }
    }

    /// <summary>
    /// Groups skill color rows by skillId and keys each group by skillColor. Each row also gets its
    /// translated description and, when skillColorCost is set, a parsed cost map.
    /// </summary>
    private void initSkillColorMap(string _filePath)
    {
        skillColorMap = new ADictionary<int, ADictionary<int, SkillColorCsv>>();
        List<SkillColorCsv> _skillColorList = CsvParser.LoadCSVObjectList<SkillColorCsv>(LoadData(_filePath));
        foreach (SkillColorCsv _skillColorCsv in _skillColorList)
        {
            if (!skillColorMap.ContainsKey(_skillColorCsv.skillId))
            {
                skillColorMap.Add(_skillColorCsv.skillId, new ADictionary<int, SkillColorCsv>());
            }
            if (_skillColorCsv.skillColorCost != null && _skillColorCsv.skillColorCost.Length > 0)
            {
                _skillColorCsv.skillColorCostMap = new Dictionary<int, int>();
                // Cost format is pairs split by ';', each pair written "key,value". Example:
                // "1001,5;1002,3" gives {1001: 5, 1002: 3}. int.Parse throws on any piece that is
                // not two integers.
                foreach (string cost in _skillColorCsv.skillColorCost.Split(';'))
                {
                    string[] c = cost.Split(',');
                    _skillColorCsv.skillColorCostMap.Add(int.Parse(c[0]), int.Parse(c[1]));
                }
            }
            int _skillColor = _skillColorCsv.skillColor;
            _skillColorCsv.skillColorDescLang = getLanguageText(_skillColorCsv.skillColorDesc);
            skillColorMap[_skillColorCsv.skillId].Add(_skillColor, _skillColorCsv);
        }
    }
    
    /// <summary>
    /// Keeps every VIP row except those with vipType 2, keyed by vipLv, and records the highest
    /// level kept. Skipped rows affect neither vipMap nor maxVipLv.
    /// </summary>
    private void initVipMap(string _filePath)
    {
        vipMap = new ADictionary<int, VipCsv>();
        List<VipCsv> _vipList = CsvParser.LoadCSVObjectList<VipCsv>(LoadData(_filePath));
        foreach (VipCsv _vipCsv in _vipList)
        {
            if (_vipCsv.vipType == 2)
            {
                continue;
            }
            vipMap.Add(_vipCsv.vipLv, _vipCsv);
            if (_vipCsv.vipLv > maxVipLv)
            {
                maxVipLv = _vipCsv.vipLv;
            }
        }
    }
    
    /// <summary>
    /// Splits ladder rewards into the lists for types 1 and 2, keeping file order within each list.
    /// </summary>
    private void initLadderRewardMap(string _filePath)
    {
        ladderRewardMap = new ADictionary<int, List<LadderRewardCsv>>();
        ladderRewardMap.Add(1, new List<LadderRewardCsv>());
        ladderRewardMap.Add(2, new List<LadderRewardCsv>());
        List<LadderRewardCsv> _ladderRewardList = CsvParser.LoadCSVObjectList<LadderRewardCsv>(LoadData(_filePath));
        foreach (LadderRewardCsv _ladderRewardCsv in _ladderRewardList)
        {
            ladderRewardMap[_ladderRewardCsv.ladderRewardType].Add(_ladderRewardCsv);
        }
    }

    /// <summary>
    /// Builds the item subclass that matches the itemType of the row for the network item's id,
    /// passing the network data on to it. A type with no case gives null.
    /// </summary>
    public ItemBase getItem(ItemBaseNetData _itemBaseNet)
    {
        int _itemType = itemBaseMap.getValue(_itemBaseNet.itemId, "itemBaseMap").itemType;
        switch (_itemType)
        {
            case (int)ItemBaseTypeEnum.Item:
                return new ItemBase(_itemBaseNet);
            case (int)ItemBaseTypeEnum.ItemCurrency:
                return new ItemCurrency(_itemBaseNet);
            case (int)ItemBaseTypeEnum.ItemEquip:
                return new EquipItem(_itemBaseNet);
            case (int)ItemBaseTypeEnum.ItemDress:
                return new EquipDress(_itemBaseNet);
            case (int)ItemBaseTypeEnum.ItemStuff:
                return new ItemStuff(_itemBaseNet);
            case (int)ItemBaseTypeEnum.ItemGem:
                return new EquipGem(_itemBaseNet);
            case (int)ItemBaseTypeEnum.ItemProp:
                return new ItemProp(_itemBaseNet);
            case (int)ItemBaseTypeEnum.ItemSupply:
                return new ItemSupply(_itemBaseNet);
            case (int)ItemBaseTypeEnum.ItemTask:
                return new ItemTask(_itemBaseNet);
            case (int)ItemBaseTypeEnum.ItemOther:
                return new ItemOther(_itemBaseNet);
            case (int)ItemBaseTypeEnum.ItemSoul:
                return new ItemSoul(_itemBaseNet);
            case (int)ItemBaseTypeEnum.ItemMountSpall:
                return new ItemMountSpall(_itemBaseNet);
            default:
                return null;
        }
    }

    /// <summary>
    /// Same dispatch as the network overload but built from an id alone; an id with no row gives
    /// null before the type is read.
    /// </summary>
    public ItemBase getItem(int _itemId)
    {
        ItemBaseCsv csv = itemBaseMap.getValue(_itemId, "itemBaseMap");

        if(null == csv)
        {
            return null;
        }

        int _itemType = itemBaseMap.getValue(_itemId, "itemBaseMap").itemType;
        switch (_itemType)
        {
            case (int)ItemBaseTypeEnum.Item:
                return new ItemBase(_itemId);
            case (int)ItemBaseTypeEnum.ItemCurrency:
                return new ItemCurrency(_itemId);
            case (int)ItemBaseTypeEnum.ItemEquip:
                return new EquipItem(_itemId);
            case (int)ItemBaseTypeEnum.ItemDress:
                return new EquipDress(_itemId);
            case (int)ItemBaseTypeEnum.ItemStuff:
                return new ItemStuff(_itemId);
            case (int)ItemBaseTypeEnum.ItemGem:
                return new EquipGem(_itemId);
            case (int)ItemBaseTypeEnum.ItemProp:
                return new ItemProp(_itemId);
            case (int)ItemBaseTypeEnum.ItemSupply:
                return new ItemSupply(_itemId);
            case (int)ItemBaseTypeEnum.ItemTask:
                return new ItemTask(_itemId);
            case (int)ItemBaseTypeEnum.ItemOther:
                return new ItemOther(_itemId);
            case (int)ItemBaseTypeEnum.ItemSoul:
                return new ItemSoul(_itemId);
            case (int)ItemBaseTypeEnum.ItemMountSpall:
                return new ItemMountSpall(_itemId);
            default:
                return null;
        }
    }

	/// <summary>
	/// Translated attribute name for an enum value, found by a linear scan of attrMapById; the
	/// first match wins. With no match the number itself comes back, so 7 gives "7".
	/// </summary>
	public string getAttrEnumValue(int _attrEnumValue)
		{
				foreach (AttrCsv _attrCsv in attrMapById.Values)
				{
						if (_attrCsv.attrEnumValue == _attrEnumValue)
								{
										return _attrCsv.attrTextLang;
								}
						}
				return _attrEnumValue.ToString();
		}

    /// <summary>
    /// Translated text for a language id. A missing id logs a warning and returns the id as text,
    /// so 1234 gives "1234" and callers always receive a string.
    /// </summary>
    public string getLanguageText(int _languageId)
    {
        if (languageMap.ContainsKey(_languageId))
        {
            return languageMap[_languageId];
        }
        Debuger.LogWarning("ADictionary error Object:  languageMap's Key: " + _languageId + " not found!");
        return _languageId.ToString();
    }

    /// <summary>
    /// Passes on the error text held by CsvParser.
    /// </summary>
    public string getError()
    {
        return CsvParser.GetError;
    }

    /// <summary>
    /// Entry point for loading. LoadCsv reads every table, then init is called on each row of the
    /// tables that need post-processing, and derived lookups are built. It must run before any map
    /// other than languageMap is read, and it logs timestamps around both phases.
    /// </summary>
    public void init()
    {
        Debuger.Log("----------------------------loadwuCsv start:" + System.DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss.fff"));
        LoadCsv();
        Debuger.Log("-----------------------------loadwuCsv over" + System.DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss.fff"));
        Debuger.Log("------------------initwuCsv start:" + System.DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss.fff"));

        // Row init runs only after LoadCsv returns, so by then every table field that LoadCsv sets
        // has been assigned.
        foreach (RoleProfCsv _roleProfCsv in roleProfMap.Values)
        {
            _roleProfCsv.init();
        }

        foreach (ItemBaseCsv _itemBaseCsv in itemBaseMap.Values)
        {
            _itemBaseCsv.init();
        }
        foreach (ItemDressCsv _itemDressCsv in itemDressMap.Values)
        {
            _itemDressCsv.init();
        }
        foreach (ItemEquipCsv _itemEquipCsv in itemEquipMap.Values)
        {
            _itemEquipCsv.init();
        }
        foreach (EquipStarCsv _equipStarCsv in equipStarMap.Values)
        {
            _equipStarCsv.init();
        }
        foreach (EquipExtraCsv _equipExtraCsv in equipExtraMap.Values)
        {
            _equipExtraCsv.init();
        }
        foreach (EquipGemCsv _equipGemCsv in equipGemMap.Values)
        {
            _equipGemCsv.init();
        }
        foreach (EquipGroupCsv _equipGroupCsv in equipGroupMap.Values)
        {
            _equipGroupCsv.init();
        }
        foreach (Dictionary<int, EquipStrenCsv> _equipStrenCsvMap in equipStrenMap.Values)
        {
            foreach (EquipStrenCsv _equipStrenCsv in _equipStrenCsvMap.Values)
            {
                _equipStrenCsv.init();
            }
        }
        foreach (SkillTreeCsv _skillTreeCsv in skillTreeMap.Values)
        {
            _skillTreeCsv.init();
        }
        foreach (SkillCsv _skillCsv in skillMap.Values)
        {
            _skillCsv.init();
        }
        // Created here rather than in LoadCsv; each mount row's init runs before the row is
        // indexed by spallId.
        mountMapBySpallId = new ADictionary<int, MountCsv>();
        foreach (MountCsv _mountCsv in mountMap.Values)
        {
            _mountCsv.init();
            mountMapBySpallId.Add(_mountCsv.spallId, _mountCsv);
        }
        foreach (MountDomesCsv _mountDomesCsv in mountDomesMap.Values)
        {
            _mountDomesCsv.init();
        }
        foreach (MountStarCsv _mountStarCsv in mountStarMap.Values)
        {
            _mountStarCsv.init();
        }
        foreach (SoulCsv _soulCsv in soulCsvMap.Values)
        {
            _soulCsv.init();
        }
        foreach (SoulSummonCsv _soulSummonCsv in soulSummonMap.Values)
        {
            _soulSummonCsv.init();
        }
        foreach (MailCsv _mailCsv in mailMap.Values)
        {
            _mailCsv.init();
        }
        foreach (ChapterCsv _chapterCsv in chapterMap.Values)
        {
            _chapterCsv.init();
        }
        foreach (LevelCsv _levelCsv in levelMap.Values)
        {
            _levelCsv.init();
        }
        foreach (LevelTypeCsv _levelTypeCsv in levelTypeMap.Values)
        {
            _levelTypeCsv.init();
        }
        foreach (TaskCsv _taskCsv in taskMap.Values)
        {
            _taskCsv.init();
        }
        foreach (VipCsv _vipCsv in vipMap.Values)
        {
            _vipCsv.init();
        }
        foreach (AutoShopCsv _autoShopCsv in autoShopMap.Values)
        {
            _autoShopCsv.init();
        }
        foreach (PayCsv _payCsv in payMap.Values)
        {
            _payCsv.init();
        }

        foreach (TitleCsv _titleCsv in titleMap.Values) 
        {
            _titleCsv.init();
        }

        foreach (ActivityCsv _actLevelCsv in activityMap.Values)
        {
            _actLevelCsv.init();
        }

        foreach (BattleBuffCsv _battleBuffCsv in battleBufferMap.Values)
        {
            _battleBuffCsv.init();
        }

        foreach (DrawoffCsv _drawoffCsv in drawoffMap.Values)
        {
            _drawoffCsv.init();
        }

        foreach (SignInCsv _signInCsv in signInMap.Values)
        {
            _signInCsv.init();
        }

        foreach (LoadingTipCsv _littipcsv in LoadingTipCsvMap.Values) 
        {
            _littipcsv.init();
        }

        foreach (ResPartCsv resPartCsv in ResPartCsvMap.Values)
        { 
            resPartCsv.init();
        }

        foreach (GuildLvCsv guildLvCsv in guildLvMap.Values) 
        {
            guildLvCsv.init();
        }

        foreach (GuildRankCsv guildRankCsv in guildRankMap.Values) 
        {
            guildRankCsv.init();
        }

        foreach (GuildDonateCsv guildDonateCsv in guildDonateMap.Values)
        {
            guildDonateCsv.init();
            if (guildDonateCsv.guildDonateType == 3)
            {
                guildDonateTyp3 = guildDonateCsv;
            }
        }

        foreach (GuildActiveCsv guildActiveCsv in guildActiveMap.Values) 
        {
            guildActiveCsv.init();
        }

        Debuger.Log("------------------initwuCsv over:" + System.DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss.fff"));
        // Moves mCsv one step past the table count as the last progress step.
        mCsv++;
    }

    /// <summary>
    /// Indexes open-function rows by openFunId; an empty list logs an error and leaves the map
    /// empty rather than null.
    /// </summary>
    private void initOpenFunMap(string _filePath)
    {
        openFunMap = new ADictionary<int, OpenFunCsv>();
        List<OpenFunCsv> list = CsvParser.LoadCSVObjectList<OpenFunCsv>(LoadData(_filePath));
        if (list.Count == 0)
        {
            Debug.LogError("initOpenFunMap Empty!");
            return;
        }
        foreach (OpenFunCsv csv in list)
        {
            openFunMap.Add(csv.openFunId, csv);
        }
    }

    /// <summary>
    /// Indexes NPC rows by npcId, logging each id. Null or empty text, or text that parses to no
    /// rows, logs an error and leaves an empty map.
    /// </summary>
    private void initNpcMap(string _filePath)
    { 
        npcCsvMap = new ADictionary<int, NpcCsv>();
        string text = LoadData(_filePath);
        if (string.IsNullOrEmpty(text))
        {
            Debug.LogError("initNpcMap text Empty!");
            return;
        }
        List<NpcCsv> _list = CsvParser.LoadCSVObjectList<NpcCsv>(text);
        if (_list.Count == 0)
        {
            Debuger.LogError("initNpcMap Empty!");
            return;
        }
        foreach (NpcCsv npc in _list)
        {
            Debuger.Log("initNpcMap " + npc.npcId);
            npcCsvMap.Add(npc.npcId, npc);
        }
        
    }

    /// <summary>
    /// Indexes scene rows by sceneId, and an empty list logs an error. Any exception while loading
    /// or adding is logged and swallowed, so the map may hold only the rows added before it.
    /// </summary>
    private void initSceneMap(string _filePath)
    {
        try
        {
            sceneCsvMap = new ADictionary<int, SceneCsv>();
            List<SceneCsv> _list = CsvParser.LoadCSVObjectList<SceneCsv>(LoadData(_filePath));
            if (_list.Count == 0)
            {
                Debug.LogError("initSceneMap Empty!");
                return;
            }
            foreach (SceneCsv scene in _list)
            {
                Debuger.Log("initSceneMap " + scene.sceneId);
                sceneCsvMap.Add(scene.sceneId, scene);
            }
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
    }
}
