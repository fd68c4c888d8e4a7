/*
 * Keeps one user's client-side inventory of creatures, equipment, materials and buffs, and the
 * lists of what the last server response handed out. setJsonData is the entry point. It clears the
 * per-response lists, reads the capacities, and then applies creatures, equips, materials, buffs
 * and drops in that order. The order matters: equips look up their owning creature in the creature
 * list, and drops look up creatures and equips by tag in lists refreshed earlier in the same call.
 * Static helpers sort creature and equip lists in place for display and sum creature Power.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;
using System;
using System.Linq;

/// <summary>
/// Instances are created through the public constructor with the owning User. All list properties
/// return the live lists, so callers that change them change the bag itself.
/// </summary>
public class UserBag
{
    /// <summary>
    /// Each value picks one comparer in CreatureSort. HIGH values sort their primary key descending
    /// and LOW values ascending. GAIN_* uses GainNo, the order in which this bag added creatures.
    /// </summary>
    public enum ENUM_CREATURE_SORT_TYPE
    {
        BATTLE_POINT_HIGH,
        BATTLE_POINT_LOW,
        RARITY_HIGH,
        RARITY_LOW,
        LEVEL_HIGH,
        LEVEL_LOW,
        GAIN_HIGH,
        GAIN_LOW,
    }
    /// <summary>
    /// Used by EquipSort. Only the rarity key flips between the two values.
    /// </summary>
    public enum ENUM_EQUIP_SORT_TYPE
    {
        RARITY_HIGH,
        RARITY_LOW,
    }

    /// <summary>
    /// Passed on to the TargetWeak of every creature that setCreatureList creates. A WeakReference
    /// does not keep the User alive on its own.
    /// </summary>
    private WeakReference TargetUser; // Parent


    
    /// <summary>
    /// _EquipAllList holds every active equip known to the bag, attached or not. _EquipList starts
    /// with the same entries, but setEquipsList removes an equip when it attaches it to a creature
    /// and adds it back when it detaches it.
    /// </summary>
    List<Equip> _EquipAllList;
    List<Equip> _EquipList;

    List<Item> _MaterialList;
    List<Item> _PotionList;
    List<Item> _BuffList;

    /// <summary>
    /// Maps a creature's CharNo to how many creatures with that number the bag holds. Only
    /// setCreatureList changes it.
    /// </summary>
    Dictionary<int, int> _CreatureNoDic;
    List<Ability> _CreatureList;



    /// <summary>
    /// Per-response lists, cleared at the start of every setJsonData. _GetObjs gets drops merged
    /// per item number, _GetEachObjs gets one entry per drop row, _EtcObjs gets non-material items,
    /// and _UpdateObjs gets creatures and equips that the response refreshed.
    /// </summary>
    List<CommonObj> _GetObjs;
    List<CommonObj> _GetEachObjs;
    List<CommonObj> _EtcObjs;
    List<CommonObj> _UpdateObjs;

	/// <summary>
	/// Same roles as the drop lists above, but filled from the "MailDrop" node. Mail drops have no
	/// per-row list.
	/// </summary>
	List<CommonObj> _MailGetObjs;
	List<CommonObj> _MailEtcObjs;

    /// <summary>
    /// Only creates the empty collections. The public constructor chains here so every list and the
    /// dictionary exist before any setJsonData call.
    /// </summary>
    protected UserBag()
    {
        _EquipAllList = new List<Equip>();
        _EquipList = new List<Equip>();
        _MaterialList = new List<Item>();
        _PotionList = new List<Item>();
        _BuffList = new List<Item>();
        _CreatureList = new List<Ability>();

        _GetObjs = new List<CommonObj>();
        _GetEachObjs = new List<CommonObj>();

        _UpdateObjs = new List<CommonObj>();
        _EtcObjs = new List<CommonObj>();
	
		_MailGetObjs = new List<CommonObj>();
		_MailEtcObjs = new List<CommonObj>();
		
        _CreatureNoDic = new Dictionary<int, int>();
    }
    public UserBag(User target): this()
    {
        TargetUser = new WeakReference(target);
    }


    /// <summary>
    /// Capacities read from the "Bag" node. setJsonData keeps the old value whenever a key is
    /// absent.
    /// </summary>
    public int EquipMax { get; set; }
    public int MaterialMax { get; set; }
    public int CreatureMax { get; set; }
    /// <summary>
    /// Counter that gives each newly added creature its GainNo. It starts at 0 and only grows, so
    /// GainNo reflects insertion order within this bag instance and is never reused after a
    /// removal.
    /// </summary>
    int CreatureGainNo { get; set; }

    /// <summary>
    /// Counts every equip, attached ones included. For example, EquipMax 100 with 100 entries in
    /// EquipAllList gives false.
    /// </summary>
    public bool IsEquipSpace { get { return EquipMax > EquipAllList.Count; } }
    /// <summary>
    /// The per-response lists are cleared even when the response has no "Bag" node, so a response
    /// without one leaves them empty while the held inventory stays unchanged.
    /// </summary>
    public void setJsonData(JSONNode data)
    {
        _GetObjs.Clear();
        _UpdateObjs.Clear();
        _EtcObjs.Clear();

		_GetEachObjs.Clear();

        MailGetObjs.Clear();
        MailEtcObjs.Clear();

        if (data["Bag"] != null)
        {
            JSONNode BagData = data["Bag"];
            if (BagData["CreatureMax"] != null)
            {
                CreatureMax = BagData["CreatureMax"].AsInt;
            }
            if (BagData["EquipMax"] != null)
            {
                EquipMax = BagData["EquipMax"].AsInt;
            }
            if (BagData["MaterialMax"] != null)
            {
                MaterialMax = BagData["MaterialMax"].AsInt;
            }


            // Creatures must come first, because setEquipsList attaches equips to creatures by tag
            // and setDropList resolves creature and equip drops against the freshly updated lists.
            setCreatureList(BagData);
            setEquipsList(BagData);
            setMaterialList(BagData);
            setBuffList(BagData);
            setDropList(BagData);
        }
    }
    /// <summary>
    /// Normal drops fill GetObjs, EtcObjs and the per-row list. Mail drops fill only the two mail
    /// lists.
    /// </summary>
    void setDropList(JSONNode data)
    {
        if (data["Drop"] != null)
        {
            JSONNode DropData = data["Drop"];
            setDropList(DropData, GetObjs, EtcObjs, _GetEachObjs);
        }
        if (data["MailDrop"] != null)
        {
            JSONNode DropData = data["MailDrop"];
            setDropList(DropData, MailGetObjs, MailEtcObjs);
        }
    }
    /// <summary>
    /// Each row is an array of type string, id and amount. IsUnit compares list references, so it
    /// is true only when called with MailGetObjs. Mail creature drops then build new Ability
    /// objects, while normal creature drops point at creatures already in CreatureList.
    /// </summary>
    void setDropList(JSONNode DropData, List<CommonObj> GetList, List<CommonObj> EtcList, List<CommonObj> GetEachList = null)
    {
        bool IsUnit = MailGetObjs == GetList;

        for (int Count = 0; Count < DropData.Count; Count++)
        {
            // Rows whose type string matches none of the cases are skipped without effect.
            switch(DropData[Count][0].Value)
            {
                case "CREATURE":
                    if (IsUnit)
                    {
                        // The amount is the number of copies. For example, an amount of 3 adds
                        // three separate Ability objects built from the same number.
                        for (int i = 0; i < DropData[Count][2].AsInt; ++i)
                        {
                            Ability Info = new Ability(DropData[Count][1].AsInt);
                            if (Info != null)
                            {
                                GetList.Add(Info);
                                if (GetEachList != null)
                                {
                                    GetEachList.Add(Info);
                                }
                            }
                        }
                    }
                    else
                    {
                        // Matches on CharTag, so the creature must already have been added by
                        // setCreatureList. A tag that is not found adds nothing.
                        Ability Info = CreatureList.Find(target => target.CharTag == DropData[Count][1].AsInt);
                        if (Info != null)
                        {
                            GetList.Add(Info);
                            if (GetEachList != null)
                            {
                                GetEachList.Add(Info);
                            }
                        }
                    }
                    break;
                case "ITEM":
                    {
                        int ItemNo = DropData[Count][1].AsInt;
                        int Amount = DropData[Count][2].AsInt;

                        // The item type comes from the client data table for this number.
                        // Materials and recipes are merged into GetList, and every other type is
                        // merged into EtcList.
                        Item.ENUM_ITEM_TYPE Type = ClientDataManager.Instance.getItemInfoData(ItemNo).ItemType;

                        Item Info = null;
                        switch (Type)
                        {
                            case Item.ENUM_ITEM_TYPE.MATERIAL:
                            case Item.ENUM_ITEM_TYPE.MATERIAL_RECIPE:
                                // GetList also holds creatures and equips, so the Type check keeps
                                // the cast from being applied to a non-item. The match is on
                                // ItemNo, so repeated rows for one material share one entry.
                                Info = GetList.Find(target => target.Type == CommonObj.ENUM_COMMON_TYPE.ITEM && (target as Item).ItemNo == ItemNo) as Item;
                                if (Info == null)
                                {
                                    Info = GameManager.Instance.makeItem(ItemNo);
                                    if (Info != null)
                                    {
                                        GetList.Add(Info);
                                    }
                                }
                                // The per-row list gets a fresh item carrying only this row's
                                // amount. For example, rows of 5 and 3 for one material give one
                                // merged GetList entry but two per-row entries of 5 and 3.
                                if (GetEachList != null)
                                {
                                    Item EachGetInfo = GameManager.Instance.makeItem(ItemNo);
                                    if (Info != null)
                                    {
                                        GetEachList.Add(EachGetInfo);
                                    }
                                    EachGetInfo.ItemAmount = Amount;
                                }
                                break;
                            default:
                                // EtcList receives only items from this method, so each entry is
                                // cast directly and matched by ItemNo.
                                Info = EtcList.Find(target => (target as Item).ItemNo == ItemNo) as Item;
                                if (Info == null)
                                {
                                    Info = GameManager.Instance.makeItem(ItemNo);
                                    if (Info != null)
                                    {
                                        EtcList.Add(Info);
                                    }
                                }
                                break;
                        }

                        // Amounts are added, not assigned. For example, two rows of 5 and 3 for
                        // the same number add 8 in total to one entry's ItemAmount.
                        if (Info != null)
                        {
                            Info.ItemAmount += Amount;
                        }
                    } break;
                case "EQUIP":
                    {
                        // Searches EquipList, not EquipAllList, so an equip that setEquipsList
                        // attached to a creature is not found here and adds nothing.
                        Item Info = EquipList.Find(target => target.EquipTag == DropData[Count][1].AsInt);
                        if (Info != null)
                        {
                            GetList.Add(Info);
                            if (GetEachList != null)
                            {
                                GetEachList.Add(Info);
                            }
                        }
                    } break;
            }
        }
    }
    /// <summary>
    /// Each row is an array in which index 0 is the active flag, 1 the tag, 2 the equip number, and
    /// 7 the CharTag of the creature that wears it, with 0 meaning none. The rest of the row is
    /// read by Equip.setJsonData.
    /// </summary>
    protected void setEquipsList(JSONNode data)
    {
        if (data["Equips"] != null)
        {
            JSONNode EquipList = data["Equips"];
            for (int Count = 0; Count < EquipList.Count; Count++)
            {
                bool IsActive = EquipList[Count][0].AsBool;
                int EquipTag = EquipList[Count][1].AsInt;
                int EquipNo = EquipList[Count][2].AsInt;
                int EquipEquipped = EquipList[Count][7].AsInt;

                // Equips are identified by tag, so a row with a known tag updates the existing
                // object instead of adding a second one.
                Equip Info = _EquipAllList.Find(item => item.EquipTag == EquipTag);
                
                // 없으면 임시 정보 생성 서버에서 받은 정보로 업데이트 시킴
                if (Info == null)
                {
                    // A new equip goes into both lists first. If the row is inactive, the branch
                    // below removes it again in the same pass.
                    Info = new Equip(EquipNo);

                    Info.EquipTag = EquipTag;
                    _EquipAllList.Add(Info);
                    _EquipList.Add(Info);
                }

                if (IsActive)
                {
                    Info.setJsonData(EquipList[Count]);

                    // The bag has it attached but the server says no owner. CharacterManager
                    // detaches it, and it is put back into the unattached list.
                    if (Info.Equipped != null && EquipEquipped == 0)
                    {
                        // 빼지막
                        CharacterManager.Instance.EquipClearItem(Info);
                        _EquipList.Add(Info);
                    }
                    else if (Info.Equipped != null)
                    {
                        Info.UpdateEquipped();
                    }
                    else if (Info.Equipped == null) 
                    {
                        // 새로운거 착용
                        if (EquipEquipped > 0)
                        {
                            Ability CreatureInfo = CreatureList.Find(creature => creature.CharTag == EquipEquipped);
                            if (CreatureInfo != null)
                            {
                                CharacterManager.Instance.EquipItem(CreatureInfo, Info);
                            }
                            _EquipList.Remove(Info);
                        }
                    }

                    // Every active row ends up here, newly created equips included.
                    if (Info != null)
                    {
                        _UpdateObjs.Add(Info);
                    }
                }
                else if(Info != null)
                {
                    CharacterManager.Instance.EquipClearItem(Info);

                    _EquipAllList.Remove(Info);
                    _EquipList.Remove(Info);
                }
            }
        }
    }
    /// <summary>
    /// Each row is an array of item number and amount. Unlike drops, the amount is assigned, so it
    /// replaces the stored count rather than adding to it.
    /// </summary>
    protected void setMaterialList(JSONNode data)
    {
        if (data["Materials"] != null)
        {
            JSONNode MaterialList = data["Materials"];
            for (int Count = 0; Count < MaterialList.Count; Count++)
            {
                int ItemNo = MaterialList[Count][0].AsInt;
                int ItemAmount = MaterialList[Count][1].AsInt;

                Item Info = this.MaterialList.Find(target => target.ItemNo == ItemNo);
                if (Info != null)
                {
                    Info.ItemAmount = ItemAmount;
                }
                else
                {
                    Info = new Item();
                    Info.ItemNo = ItemNo;
                    Info.ItemAmount = ItemAmount;
                    this.MaterialList.Add(Info);
                }
            }
        }
    }
    /// <summary>
    /// Each row starts with an active flag and a tag, and Ability.setJsonData reads the rest. Known
    /// tags are updated in place and reported in _UpdateObjs. Unknown active tags create a creature
    /// with the next GainNo and a link to the owning user.
    /// </summary>
    protected void setCreatureList(JSONNode data)
    {
        if (data["Creatures"] != null)
        {
            JSONNode CreatureList = data["Creatures"];
            for (int Count = 0; Count < CreatureList.Count; Count++)
            {
                bool IsActive = CreatureList[Count][0].AsBool;
                int CreatureTag = CreatureList[Count][1].AsInt;

                Ability Info = null;
                Info = this.CreatureList.Find(character => character.CharTag == CreatureTag);
                if (IsActive)
                {
                    bool IsUpdate = false;
                    if (Info == null)
                    {
                        Info = new Ability();
                        Info.GainNo = CreatureGainNo++;
                        Info.TargetWeak = TargetUser;
                        _CreatureList.Add(Info);
                    }
                    else
                    {
                        IsUpdate = true;
                        _UpdateObjs.Add(Info);
                    }
                    // Applied before CharNo is read below, so a new creature's number comes from
                    // this row.
                    Info.setJsonData(CreatureList[Count]);

                    // Only new creatures increase the per-number count, so a refresh of an
                    // existing creature leaves CreatureNoDic unchanged. For example, two new
                    // creatures with CharNo 10 give a count of 2 for that number.
                    if (!IsUpdate)
                    {
                        if (!CreatureNoDic.ContainsKey(Info.mInfo.CharNo))
                        {
                            CreatureNoDic.Add(Info.mInfo.CharNo, 0);
                        }
                        CreatureNoDic[Info.mInfo.CharNo]++;
                    }
                }
                else if (Info != null)
                {
                    // Removal clears the creature's user link and lowers its number's count. A
                    // count can fall to 0, and the key stays in the dictionary.
                    Info.RemoveCreatureNewIcon();
                    Info.TargetWeak = null;
                    this.CreatureList.Remove(Info);

                    if (CreatureNoDic.ContainsKey(Info.mInfo.CharNo))
                    {
                        CreatureNoDic[Info.mInfo.CharNo]--;
                    }
                }
            }
        }
    }
    /// <summary>
    /// Each row is an array of buff number and amount. Entries are matched by number, created as
    /// Buff when missing, and given the row's amount as an absolute value.
    /// </summary>
    protected void setBuffList(JSONNode data)
    {
        if (data["Buff"] != null)
        {
            JSONNode BuffList = data["Buff"];

            for (int Count = 0; Count < BuffList.Count; Count++)
            {
                int BuffNo = BuffList[Count][0].AsInt;
                int BuffAmount = BuffList[Count][1].AsInt;

                Buff Info = null;
                Info = this.BuffList.Find(target => target.ItemNo == BuffNo) as Buff;
                if (Info == null)
                {
                    Info = new Buff();
                    Info.ItemNo = BuffNo;
                    this.BuffList.Add(Info);
                }
                Info.ItemAmount = BuffAmount;
            }
        }
    }

    #region ListGetter
    public List<Equip> EquipList
    {
        get
        {
            return _EquipList;
        }
    }
    /// <summary>
    /// Builds a new list holding the same Equip objects, so sorting or trimming the copy leaves the
    /// bag's order alone, but changes to an equip are shared.
    /// </summary>
    public List<Equip> EquipListClone
    {
        get
        {
            List<Equip> TargetList = new List<Equip>();
            for(int Count = 0; Count < EquipList.Count; Count ++)
            {
                TargetList.Add(EquipList[Count]);
            }
            return TargetList;
        }
    }
    public List<Equip> EquipAllList { get { return _EquipAllList; } }
    public List<Item> MaterialList
    {
        get
        {
            return _MaterialList;
        }
    }
    public List<Ability> CreatureList
    {
        get
        {
            return _CreatureList;
        }
    }
    public List<Item> BuffList
    {
        get
        {
            return _BuffList;
        }
    }
    public Dictionary<int/*CharNo*/, int> CreatureNoDic
    {
        get
        {
            return _CreatureNoDic;
        }
    }
    /// <summary>
    /// Filters EquipList by equip type and, unless CreatureType is NONE, by the creature types the
    /// equip allows. With IsAll false it also drops equips whose Equipped is set.
    /// </summary>
    public List<Equip> getEquipTypeList(Equip.ENUM_EQUIP_TYPE Type, ENUM_CREATURE_TYPE CreatureType = ENUM_CREATURE_TYPE.NONE, bool IsAll = false)
    {
        if (!IsAll)
        {
            return EquipList.FindAll(target => target.EquipType == Type && target.Equipped == null && (CreatureType == ENUM_CREATURE_TYPE.NONE || target.EquipEnableCreatureType.Contains(CreatureType)));
        }
        return EquipList.FindAll(target => target.EquipType == Type && (CreatureType == ENUM_CREATURE_TYPE.NONE || target.EquipEnableCreatureType.Contains(CreatureType)));
    }

    /// <summary>
    /// Picks the creatures with a positive slot in the given team and orders them by slot
    /// ascending. For example, slots 3, 1 and 2 come back as 1, 2 and 3. A team type without a case
    /// returns null.
    /// </summary>
    public List<Ability> SelectCreatureList( ENUM_TEAM_TYPE TeamType)
    {
        List<Ability> SelectList = null;
        switch(TeamType)
        {
            case ENUM_TEAM_TYPE.PVE_1:
                SelectList = _CreatureList.FindAll(character => character.CharPos.PVE_1_Pos > 0);
                break;
            case ENUM_TEAM_TYPE.PVE_2:
                SelectList = _CreatureList.FindAll(character => character.CharPos.PVE_2_Pos > 0);
                break;
            case ENUM_TEAM_TYPE.PVE_3:
                SelectList = _CreatureList.FindAll(character => character.CharPos.PVE_3_Pos > 0);
                break;
            case ENUM_TEAM_TYPE.ARENA_DRAFT:
                SelectList = _CreatureList.FindAll(character => character.CharPos.ARENA_DRAFT_Pos > 0);
                break;
            case ENUM_TEAM_TYPE.ARENA_SEVEN_KNIGHT:
                SelectList = _CreatureList.FindAll(character => character.CharPos.ARENA_KNIGHT_Pos > 0);
                break;
            case ENUM_TEAM_TYPE.ARENA_BATTLE:
                SelectList = _CreatureList.FindAll(character => character.CharPos.ARENA_BATTLE_Pos > 0);
                break;
            case ENUM_TEAM_TYPE.RUMBLE_BATTLE_DEFENDER:
                SelectList = _CreatureList.FindAll(character => character.CharPos.RUMBLE_BATTLE_DEFENDER_Pos > 0);
                break;
            case ENUM_TEAM_TYPE.RUMBLE_BATTLE:
                SelectList = _CreatureList.FindAll(character => character.CharPos.RUMBLE_BATTLE_Pos > 0);
                break;
            case ENUM_TEAM_TYPE.GUILD_MASCOT:
                SelectList = _CreatureList.FindAll(character => character.CharPos.GUILD_MASCOT_Pos > 0);
                break;
            case ENUM_TEAM_TYPE.GUILD_NANTOO_DEFENDER:
                SelectList = _CreatureList.FindAll(character => character.CharPos.GUILD_NANTOO_DEFENDER_Pos > 0);
                break;
            case ENUM_TEAM_TYPE.GUILD_NANTOO_BATTLE:
                SelectList = _CreatureList.FindAll(character => character.CharPos.GUILD_NANTOO_BATTLE_Pos > 0);
                break;
        }

        if (SelectList != null)
        {
            SelectList.Sort((x, y) =>
            {
                int xTeamPos = x.getCreatureTeamPos(TeamType);
                int yTeamPos = y.getCreatureTeamPos(TeamType);
                return xTeamPos.CompareTo(yTeamPos);
            });
        }

        return SelectList;
    }

    public List<CommonObj> GetObjs { get { return _GetObjs; } }
    public List<CommonObj> EtcObjs { get { return _EtcObjs; } }
    public List<CommonObj> GetEachObjs { get { return _GetEachObjs; } }
	public List<CommonObj> MailGetObjs { get { return _MailGetObjs; } }
	public List<CommonObj> MailEtcObjs { get { return _MailEtcObjs; } }
    #endregion
    #region Sort Func
    /// <summary>
    /// Sorts in place, and a null list is ignored. Every comparer first defers to
    /// DefaultCreatureSort and uses its own keys only when that returns 0. The final tie-breaker is
    /// CharNo and then CharTag, both descending.
    /// </summary>
    public static void CreatureSort(ENUM_TEAM_TYPE TeamType, ENUM_CREATURE_SORT_TYPE Type, List<Ability> CreatureList, bool IsPreventDown = false)
    {
        if (CreatureList == null)
            return;

        switch (Type)
        {
            case ENUM_CREATURE_SORT_TYPE.RARITY_HIGH:
                // Orders by rarity descending, then Power descending.
                CreatureList.Sort((x, y) =>
                {
                    int Default = DefaultCreatureSort(x,y,TeamType,IsPreventDown);
                    if (Default != 0)
                        return Default;


                    if (y.CharRarity == x.CharRarity)
                    {
                        if (x.Power == y.Power)
                        {
                            if (x.mInfo.CharNo == y.mInfo.CharNo)
                            {
                                return y.CharTag.CompareTo(x.CharTag);
                            }
                            return y.mInfo.CharNo.CompareTo(x.mInfo.CharNo);
                        }
                        return y.Power.CompareTo(x.Power);
                    }
                    return y.CharRarity.CompareTo(x.CharRarity);
                }
                );
                break;
            // Only the rarity comparison is reversed. Power, CharNo and CharTag ties are still
            // ordered descending.
            case ENUM_CREATURE_SORT_TYPE.RARITY_LOW:
                CreatureList.Sort((x, y) =>
                {
                    int Default = DefaultCreatureSort(x, y, TeamType, IsPreventDown);
                    if (Default != 0)
                        return Default;

                    if (y.CharRarity == x.CharRarity)
                    {
                        if (x.Power == y.Power)
                        {
                            if (x.mInfo.CharNo == y.mInfo.CharNo)
                            {
                                return y.CharTag.CompareTo(x.CharTag);
                            }
                            return y.mInfo.CharNo.CompareTo(x.mInfo.CharNo);
                        }
                        return y.Power.CompareTo(x.Power);
                    }
                    return x.CharRarity.CompareTo(y.CharRarity);
                }
                );
                break;
            case ENUM_CREATURE_SORT_TYPE.LEVEL_HIGH:
                // Orders by NowLevel descending, then Power descending, then rarity descending.
                CreatureList.Sort((x, y) =>
                {
                    int Default = DefaultCreatureSort(x, y, TeamType, IsPreventDown);
                    if (Default != 0)
                        return Default;

                    if (y.mLevel.NowLevel == x.mLevel.NowLevel)
                    {
                        if (x.Power == y.Power)
                        {
                            if (x.CharRarity == y.CharRarity)
                            {
                                if (x.mInfo.CharNo == y.mInfo.CharNo)
                                {
                                    return y.CharTag.CompareTo(x.CharTag);
                                }
                                return y.mInfo.CharNo.CompareTo(x.mInfo.CharNo);
                            }
                            return y.CharRarity.CompareTo(x.CharRarity);
                        }
                        return y.Power.CompareTo(x.Power);
                    }
                    return y.mLevel.NowLevel.CompareTo(x.mLevel.NowLevel);
                }
                );
                break;
            case ENUM_CREATURE_SORT_TYPE.LEVEL_LOW:
                // Only the level comparison is reversed. All tie-breakers keep the descending
                // order of LEVEL_HIGH.
                CreatureList.Sort((x, y) =>
                {
                    int Default = DefaultCreatureSort(x, y, TeamType, IsPreventDown);
                    if (Default != 0)
                        return Default;

                    if (y.mLevel.NowLevel == x.mLevel.NowLevel)
                    {
                        if (x.Power == y.Power)
                        {
                            if (x.CharRarity == y.CharRarity)
                            {
                                if (x.mInfo.CharNo == y.mInfo.CharNo)
                                {
                                    return y.CharTag.CompareTo(x.CharTag);
                                }
                                return y.mInfo.CharNo.CompareTo(x.mInfo.CharNo);
                            }
                            return y.CharRarity.CompareTo(x.CharRarity);
                        }
                        return y.Power.CompareTo(x.Power);
                    }
                    return x.mLevel.NowLevel.CompareTo(y.mLevel.NowLevel);
                }
                );
                break;

            case ENUM_CREATURE_SORT_TYPE.BATTLE_POINT_HIGH:
                // Orders by Power descending, then rarity descending.
                CreatureList.Sort((x, y) =>
                {
                    int Default = DefaultCreatureSort(x, y, TeamType, IsPreventDown);
                    if (Default != 0)
                        return Default;

                    if (x.Power == y.Power)
                    {
                        if (x.CharRarity == y.CharRarity)
                        {
                            if (x.mInfo.CharNo == y.mInfo.CharNo)
                            {
                                return y.CharTag.CompareTo(x.CharTag);
                            }
                            return y.mInfo.CharNo.CompareTo(x.mInfo.CharNo);
                        }
                        return y.CharRarity.CompareTo(x.CharRarity);
                    }
                    return y.Power.CompareTo(x.Power);
                }
                );
                break;
            case ENUM_CREATURE_SORT_TYPE.BATTLE_POINT_LOW:
                // Only the Power comparison is ascending. The rarity and identity tie-breakers
                // stay descending.
                CreatureList.Sort((x, y) =>
                {
                    int Default = DefaultCreatureSort(x, y, TeamType, IsPreventDown);
                    if (Default != 0)
                        return Default;

                    if (x.Power == y.Power)
                    {
                        if (x.CharRarity == y.CharRarity)
                        {
                            if (x.mInfo.CharNo == y.mInfo.CharNo)
                            {
                                return y.CharTag.CompareTo(x.CharTag);
                            }
                            return y.mInfo.CharNo.CompareTo(x.mInfo.CharNo);
                        }
                        return y.CharRarity.CompareTo(x.CharRarity);
                    }
                    return x.Power.CompareTo(y.Power);
                }
                );
                break;

            // GainNo follows CreatureGainNo, so HIGH puts the most recently added creatures first.
            // GainNo never repeats within one bag, so no further tie-breaker is needed.
            case ENUM_CREATURE_SORT_TYPE.GAIN_HIGH:
                {
                    CreatureList.Sort((x, y) =>
                    {
                        int Default = DefaultCreatureSort(x, y, TeamType, IsPreventDown);
                        if (Default != 0)
                            return Default;

                        return y.GainNo.CompareTo(x.GainNo);
                    }
                    );
                } break;
            case ENUM_CREATURE_SORT_TYPE.GAIN_LOW:
                {
                    CreatureList.Sort((x, y) =>
                    {
                        int Default = DefaultCreatureSort(x, y, TeamType, IsPreventDown);
                        if (Default != 0)
                            return Default;

                        return x.GainNo.CompareTo(y.GainNo);
                    }
                    );
                } break;
        }
    }
    /// <summary>
    /// Shared first stage of every creature comparer. Available creatures come first. When
    /// IsPreventDown is set, non-prevented creatures come first. Then members of the given team
    /// come before non-members, and members are ordered by slot ascending. A result of 0 hands the
    /// decision to the caller's keys.
    /// </summary>
    static int DefaultCreatureSort(Ability x, Ability y, ENUM_TEAM_TYPE TeamType, bool IsPreventDown)
    {
        if (x.mInfo.EnableType == CommonEnableInfo.ENUM_ENABLE_TYPE.AVAILABLE && y.mInfo.EnableType != CommonEnableInfo.ENUM_ENABLE_TYPE.AVAILABLE)
            return -1;
        else if (x.mInfo.EnableType != CommonEnableInfo.ENUM_ENABLE_TYPE.AVAILABLE && y.mInfo.EnableType == CommonEnableInfo.ENUM_ENABLE_TYPE.AVAILABLE)
            return 1;

        if (IsPreventDown)
        {
            if (!x.IsPrevent && y.IsPrevent)
                return -1;
            else if (x.IsPrevent && !y.IsPrevent)
                return 1;
        }

        int xTeamPos = x.getCreatureTeamPos(TeamType);
        int yTeamPos = y.getCreatureTeamPos(TeamType);

        // Both are in the team, so the lower slot comes first.
        if (xTeamPos > 0 && yTeamPos > 0)
        {
            return xTeamPos.CompareTo(yTeamPos);
        }
        else if (xTeamPos > 0 || yTeamPos > 0)
        {
            return yTeamPos.CompareTo(xTeamPos);
        }
        else
        {
            // When neither creature is in a PVE team, membership in the other two PVE teams is
            // checked in turn with the same rules, so creatures used in any PVE lineup stay near
            // the top.
            switch (TeamType)
            {
                case ENUM_TEAM_TYPE.PVE_1:
                    {
                        xTeamPos = x.getCreatureTeamPos(ENUM_TEAM_TYPE.PVE_2);
                        yTeamPos = y.getCreatureTeamPos(ENUM_TEAM_TYPE.PVE_2);

                        if (xTeamPos > 0 && yTeamPos > 0)
                        {
                            return xTeamPos.CompareTo(yTeamPos);
                        }
                        else if (xTeamPos > 0 || yTeamPos > 0)
                        {
                            return yTeamPos.CompareTo(xTeamPos);
                        }

                        xTeamPos = x.getCreatureTeamPos(ENUM_TEAM_TYPE.PVE_3);
                        yTeamPos = y.getCreatureTeamPos(ENUM_TEAM_TYPE.PVE_3);

                        if (xTeamPos > 0 && yTeamPos > 0)
                        {
                            return xTeamPos.CompareTo(yTeamPos);
                        }
                        else if (xTeamPos > 0 || yTeamPos > 0)
                        {
                            return yTeamPos.CompareTo(xTeamPos);
                        }
                    }
                    break;
                case ENUM_TEAM_TYPE.PVE_2:
                    {
                        xTeamPos = x.getCreatureTeamPos(ENUM_TEAM_TYPE.PVE_1);
                        yTeamPos = y.getCreatureTeamPos(ENUM_TEAM_TYPE.PVE_1);

                        if (xTeamPos > 0 && yTeamPos > 0)
                        {
                            return xTeamPos.CompareTo(yTeamPos);
                        }
                        else if (xTeamPos > 0 || yTeamPos > 0)
                        {
                            return yTeamPos.CompareTo(xTeamPos);
                        }

                        xTeamPos = x.getCreatureTeamPos(ENUM_TEAM_TYPE.PVE_3);
                        yTeamPos = y.getCreatureTeamPos(ENUM_TEAM_TYPE.PVE_3);

                        if (xTeamPos > 0 && yTeamPos > 0)
                        {
                            return xTeamPos.CompareTo(yTeamPos);
                        }
                        else if (xTeamPos > 0 || yTeamPos > 0)
                        {
                            return yTeamPos.CompareTo(xTeamPos);
                        }
                    }
                    break;
                case ENUM_TEAM_TYPE.PVE_3:
                    {
                        xTeamPos = x.getCreatureTeamPos(ENUM_TEAM_TYPE.PVE_1);
                        yTeamPos = y.getCreatureTeamPos(ENUM_TEAM_TYPE.PVE_1);

                        if (xTeamPos > 0 && yTeamPos > 0)
                        {
                            return xTeamPos.CompareTo(yTeamPos);
                        }
                        else if (xTeamPos > 0 || yTeamPos > 0)
                        {
                            return yTeamPos.CompareTo(xTeamPos);
                        }

                        xTeamPos = x.getCreatureTeamPos(ENUM_TEAM_TYPE.PVE_2);
                        yTeamPos = y.getCreatureTeamPos(ENUM_TEAM_TYPE.PVE_2);

                        if (xTeamPos > 0 && yTeamPos > 0)
                        {
                            return xTeamPos.CompareTo(yTeamPos);
                        }
                        else if (xTeamPos > 0 || yTeamPos > 0)
                        {
                            return yTeamPos.CompareTo(xTeamPos);
                        }
                    }
                    break;
            }


            // Non-PVE teams, and PVE pairs that belong to none of the three lineups, reach here as
            // a tie.
            return 0;
        }
    }
    /// <summary>
    /// Orders items by rarity descending, then item number descending, then amount descending.
    /// </summary>
    static int ItemSort(Item x, Item y)
    {
        if (y.ItemRarity == x.ItemRarity)
        {
            if (y.ItemNo == x.ItemNo)
            {
                return y.ItemAmount.CompareTo(x.ItemAmount);
            }
            return y.ItemNo.CompareTo(x.ItemNo);
        }
        return y.ItemRarity.CompareTo(x.ItemRarity);
    }
    /// <summary>
    /// Sorts in place, and a null list is ignored. Within equal rarity, equips whose first options
    /// share a type are ordered by that option's value descending. All others fall back to Upgrade
    /// descending and then ItemNo descending.
    /// </summary>
    public static void EquipSort(ENUM_EQUIP_SORT_TYPE Type, List<Equip> EquipList)
    {
        if (EquipList == null)
            return;
        
        switch(Type)
        {
            case ENUM_EQUIP_SORT_TYPE.RARITY_HIGH:
                EquipList.Sort((Equip ex, Equip ey) =>
                {
                    if (ey.ItemRarity == ex.ItemRarity)
                    {
                        if (ex.OptionList.Count > 0 && ey.OptionList.Count > 0 && ex.OptionList[0].OptionType == ey.OptionList[0].OptionType)
                        {
                            return ey.OptionList[0].Value.CompareTo(ex.OptionList[0].Value);
                        }
                        if (ey.Upgrade == ex.Upgrade)
                        {
                            return ey.ItemNo.CompareTo(ex.ItemNo);
                        }
                        return ey.Upgrade.CompareTo(ex.Upgrade);
                    }
                    return ey.ItemRarity.CompareTo(ex.ItemRarity);
                });break;
            // Only the rarity comparison is ascending. The option, upgrade and number tie-breakers
            // stay descending.
            case ENUM_EQUIP_SORT_TYPE.RARITY_LOW:
                EquipList.Sort((Equip ex, Equip ey) =>
                {
                    if (ey.ItemRarity == ex.ItemRarity)
                    {
                        if (ex.OptionList.Count > 0 && ey.OptionList.Count > 0 && ex.OptionList[0].OptionType == ey.OptionList[0].OptionType)
                        {
                            return ey.OptionList[0].Value.CompareTo(ex.OptionList[0].Value);
                        }
                        if (ey.Upgrade == ex.Upgrade)
                        {
                            return ey.ItemNo.CompareTo(ex.ItemNo);
                        }
                        return ey.Upgrade.CompareTo(ex.Upgrade);
                    }
                    return ex.ItemRarity.CompareTo(ey.ItemRarity);
                }); break;
        }

    }
    #endregion
    /// <summary>
    /// Sums Power over the first MaxCount entries in list order, so sort first to get a top-N
    /// total. A negative MaxCount, the default, means the whole list, and a larger value is
    /// clamped. For example, with 5 creatures, MaxCount 3 sums three, 10 sums five, and 0 returns
    /// 0. Reading Count means the list must not be null.
    /// </summary>
    public static int getBattlePointCreatureList(List<Ability> CreatureList, int MaxCount = -1)
    {
        int BattlePoint = 0;

        MaxCount = MaxCount >= 0 ? Mathf.Min(MaxCount, CreatureList.Count) : CreatureList.Count;

        for (int Count = 0; Count < MaxCount; Count ++)
        {
            BattlePoint += CreatureList[Count].Power;
        }

        return BattlePoint;
    }
}
