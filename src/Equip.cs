/*
 * Models an equipment item: its fixed definition (type, group, option templates, allowed
 * creatures) is an EquipInfoData fetched in initDB by ItemParam, and its per-item state (tag, item
 * number, upgrade, exp, reset count, chosen options) comes from a JSON array in setJsonData. Each
 * chosen option is a clone of a template from the definition, given an index into its value table
 * and parented to this item. Option.UpdateOptionData turns that index into a value scaled by the
 * parent's Upgrade and builds its display text. Tuning numbers from ClientDataManager are parsed
 * on first use and cached in static fields, and several integers are held as EncData and converted
 * through EncryptManager on every read and write.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Text;
using System;
using SimpleJSON;

public class Equip : Item
{
    /// <summary>
    /// Definition data shared by every item of one kind; the constructor creates all three lists,
    /// so they start empty, never null.
    /// </summary>
    public class EquipInfoData
    {
        public Equip.ENUM_EQUIP_TYPE EquipType;
        public Equip.ENUM_EQUIP_DETAIL_TYPE EquipDetailType;
        public int EquipGroup;
        public int EquipRandOptionCount;
        public List<Equip.Option> EquipMainOptionList;
        public List<Equip.Option> EquipRandOptionList;
        public List<ENUM_CREATURE_TYPE> EquipEnableCreatureType;
        public ENUM_CREATURE_SIMPLE_TYPE EquipEnableCreatureSimpleType;
        public bool IsCreatureTypeOne;
        public EquipInfoData()
        {
            EquipEnableCreatureSimpleType = ENUM_CREATURE_SIMPLE_TYPE.NONE;
            EquipMainOptionList = new List<Option>();
            EquipRandOptionList = new List<Option>();
            EquipEnableCreatureType = new List<ENUM_CREATURE_TYPE>();
        }
    }
    /// <summary>
    /// Options owned by this item, main options first when built by setOptions; Clone replaces this
    /// list with copies so two items never share it.
    /// </summary>
    protected List<Option> _OptionList;
    public List<Option> OptionList
    {
        get
        {
            return _OptionList;
        }
    }
    public List<ENUM_CREATURE_TYPE> EquipEnableCreatureType
    {
        get
        {
            return InfoData.EquipEnableCreatureType;
        }
    }
    public ENUM_CREATURE_SIMPLE_TYPE EquipEnableCreatureSimpleType
    {
        get
        {
            return InfoData.EquipEnableCreatureSimpleType;
        }
    }
    public bool IsCreatureTypeOne
    {
        get
        {
            return InfoData.IsCreatureTypeOne;
        }
    }
    public int EquipExp
    {
        get;
        set;
    }
    public int EquipResetCount
    {
        get;
        set;
    }
    public override CommonObj.ENUM_BOX_TYPE BoxType
    {
        get { return ENUM_BOX_TYPE.GOOD; }
    }
    /// <summary>
    /// Null until initDB runs; every property that reads the definition (EquipType, IsPvpEquip,
    /// EquipUpgradeRarity and others) depends on it.
    /// </summary>
    private EquipInfoData InfoData;
    private Ability _Equipped;
    public Ability Equipped
    {
        get
        {
            return _Equipped;
        }
        set
        {
            _Equipped = new System.WeakReference(value).Target as Ability;
        }
    }
    ~Equip()
    {
        Equipped = null;
    }
    public int EquipLevel
    {
        get;
        set;
    }
    #region Upgrade
    private static EncData _MaxUpgrade;
    private static int _MaxOptionValue;
    /// <summary>
    /// Folds rarity and group parity into one index: ItemRarity 3 with EquipGroup 2 gives 2*2+1+0 =
    /// 5, with EquipGroup 3 gives 6, so each rarity covers two consecutive values.
    /// </summary>
    private int EquipUpgradeRarity
    {
        get
        {
            return ((2 * (ItemRarity - 1)) + 1) + ((InfoData.EquipGroup % 2));
        }
    }
    /// <summary>
    /// int.MinValue marks a coefficient not yet read from client data; once parsed it stays cached
    /// for all items.
    /// </summary>
    private static int _UpgradeValue1 = int.MinValue;
    private static int _UpgradeValue2 = int.MinValue;
    public bool IsPvpEquip
    {
        get
        {
            return InfoData.EquipGroup > 1;
        }
    }
    /// <summary>
    /// Quadratic in the upgrade index: with coefficients 10 and 5 and index 5 the result is 10*25 +
    /// 5*5 = 275.
    /// </summary>
    public int EquipUpgradeExpValue
    {
        get
        {
            int group = EquipUpgradeRarity;
            if (_UpgradeValue1 == int.MinValue)
            {
                _UpgradeValue1 = int.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("EquipUpgradeValue1"));
            }
            if (_UpgradeValue2 == int.MinValue)
            {
                _UpgradeValue2 = int.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("EquipUpgradeValue2"));
            }
            return NGUIManager.RoundToInt((_UpgradeValue1 * Mathf.Pow(group, 2)) + (_UpgradeValue2 * group));
        }
    }
    public int Upgrade
    {
        get
        {
            return EncryptManager.RevertEncInt(ref _Upgrade);
        }
        set
        {
            // While the stored EncData has Data 0 (before any assignment) the previous value is
            // taken as 0 rather than converted.
            int PrevValue = (_Upgrade.Data == 0) ? 0 : this.Upgrade;
            _Upgrade = EncryptManager.ConvertEncInt(value);
            int NowValue = this.Upgrade;
            // Returning on an unchanged value keeps the constructor's Upgrade = 0 from touching
            // OptionList or InfoData before initDB has run.
            if (PrevValue == NowValue)
            {
                return;
            }
            // Only the first option is refreshed, so its upgrade-scaled value matches the new
            // level; accessories are left as they are.
            if (EquipType != ENUM_EQUIP_TYPE.ACC && OptionList.Count > 0)
            {
                OptionList[0].UpdateOptionData();
            }
        }
    }
    private EncData _Upgrade;
    /// <summary>
    /// Asks the ability wearing this item, if any, to recompute its status after the item's numbers
    /// change.
    /// </summary>
    public void UpdateEquipped()
    {
        if (Equipped != null)
        {
            Equipped.updateStatus();
        }
    }
    public static int MaxUpgrade
    {
        get
        {
            // Data 0 serves as the not-yet-loaded marker; the parsed maximum is cached statically
            // for every item.
            if (_MaxUpgrade.Data == 0)
            {
                _MaxUpgrade = EncryptManager.ConvertEncInt(int.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("EquipMaxUpgrade")));
            }
            return EncryptManager.RevertEncInt(ref _MaxUpgrade);
        }
    }
    #endregion Upgrade
    #region ClearPrice
    private static float _EquipClearPrice = float.MinValue;
    public int EquipClearPrice
    {
        get
        {
            if (_EquipClearPrice == float.MinValue)
            {
                // Parsed with the invariant culture so the decimal separator does not depend on
                // the device locale.
                _EquipClearPrice = float.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("EquipClearCashValue"), System.Globalization.CultureInfo.InvariantCulture);
            }
            // Rarity squared times ten divided by the cached divisor: rarity 4 with a divisor of 2
            // gives 160 / 2 = 80.
            return NGUIManager.RoundToInt((Mathf.Pow(ItemRarity, 2) * 10) / _EquipClearPrice);
        }
    }
    #endregion ClearPrice
    #region Performance Cache
    private EncData _EquipTag;
    #endregion Performance Cache
    /// <summary>
    /// The option list is created before Upgrade is assigned, because the Upgrade setter may read
    /// OptionList.
    /// </summary>
    public Equip() : base()
    {
        _OptionList = new List<Option>();
        this.Equipped = null;
        this.ItemAmount = 1;
        this.EquipExp = 0;
        this.Upgrade = 0;
    }
    public Equip(int no) : this()
    {
        ItemNo = no;
    }
    /// <summary>
    /// Buying refers to the item definition by ItemNo; every other action refers to this particular
    /// item by its EquipTag.
    /// </summary>
    public override int ProductTag(ENUM_PRODUCT_ACTION_TYPE Type)
    {
        switch (Type)
        {
            case ENUM_PRODUCT_ACTION_TYPE.BUY:
                return ItemNo;
            default:
                return EquipTag;
        }
    }
    /// <summary>
    /// MemberwiseClone would share the option list, so each option is cloned and re-parented to the
    /// copy, letting upgrade scaling read the copy's Upgrade; Option.Clone is itself shallow, so
    /// value tables stay shared.
    /// </summary>
    public override object Clone()
    {
        Equip cloneEquip = this.MemberwiseClone() as Equip;
        List<Option> cloneOptionList = new List<Option>();
        for (int i = 0; i < cloneEquip.OptionList.Count; i++)
        {
            Option cloneOption = cloneEquip.OptionList[i].Clone() as Option;
            cloneOption.Parent = cloneEquip;
            cloneOptionList.Add(cloneOption);
        }
        cloneEquip._OptionList = cloneOptionList;
        return cloneEquip;
    }
    public int EquipTag
    {
        get
        {
            return EncryptManager.RevertEncInt(ref _EquipTag);
        }
        set
        {
            _EquipTag = EncryptManager.ConvertEncInt(value);
        }
    }
    public ENUM_EQUIP_TYPE EquipType
    {
        get
        {
            return InfoData.EquipType;
        }
    }
    public ENUM_EQUIP_DETAIL_TYPE EquipDetailType
    {
        get
        {
            return InfoData.EquipDetailType;
        }
    }
    /// <summary>
    /// Set only by setInfoEquip and never cleared.
    /// </summary>
    private bool _IsInfoEquip;
    public bool IsInfoEquip
    {
        get
        {
            return _IsInfoEquip;
        }
    }
    public bool IsMainOption
    {
        get
        {
            return InfoData.EquipMainOptionList.Count > 0;
        }
    }
    public int RandOptionCount
    {
        get
        {
            return InfoData.EquipRandOptionCount;
        }
    }
    public enum ENUM_EQUIP_TYPE : int
    {
        WEAPON = 0,
        ARMOR = 1,
        ACC = 2,
        END = 3,
    }
    public enum ENUM_EQUIP_DETAIL_TYPE
    {
        SWORD,
        LANCE,
        BOW,
        HAMMER,
        STAFF,
        PLATE,
        LEATHER,
        LOB,
        ACC,
        ACC_ATT,
        ACC_DEF,
    }
    /// <summary>
    /// Builds at most two options: the first main template with value index MainOptionIndex, and
    /// the random template at SubOptionNoIndex with value index SubOptionIndex, skipped when
    /// SubOptionNoIndex is beyond the template list.
    /// </summary>
    public void setTutorialEquip(int MainOptionIndex, int SubOptionNoIndex, int SubOptionIndex)
    {
        OptionList.Clear();
        if (InfoData.EquipMainOptionList.Count > 0)
        {
            Option mainOption = InfoData.EquipMainOptionList[0].Clone() as Option;
            mainOption.Parent = this;
            mainOption.OptionIndexValue = MainOptionIndex;
            mainOption.UpdateOptionData();
            OptionList.Add(mainOption);
        }
        if (InfoData.EquipRandOptionList.Count > SubOptionNoIndex)
        {
            Option subOption = InfoData.EquipRandOptionList[SubOptionNoIndex].Clone() as Option;
            subOption.Parent = this;
            subOption.OptionIndexValue = SubOptionIndex;
            subOption.UpdateOptionData();
            OptionList.Add(subOption);
        }
    }
    /// <summary>
    /// Puts the template options themselves into OptionList, not clones; their OptionIndexValue is
    /// -1 from construction, so their text shows a min ~ max range and no parent is needed.
    /// </summary>
    public void setInfoEquip()
    {
        _IsInfoEquip = true;
        OptionList.Clear();
        if (InfoData.EquipMainOptionList.Count > 0)
        {
            OptionList.Add(InfoData.EquipMainOptionList[0]);
        }
        for (int i = 0; i < InfoData.EquipRandOptionList.Count; i++)
        {
            OptionList.Add(InfoData.EquipRandOptionList[i]);
        }
    }
    /// <summary>
    /// The base initialisation runs first so that ItemParam is available for the definition lookup.
    /// </summary>
    protected override void initDB()
    {
        base.initDB();
        InfoData = SingleInstance<ClientDataManager>.Instance.getEquipInfoData(ItemParam);
    }
    /// <summary>
    /// Array layout used here: 1 tag, 2 item number, 3 main options, 4 random options, 5 upgrade, 6
    /// exp, 8 reset count; entries 0 and 7 are not read.
    /// </summary>
    public void setJsonData(SimpleJSON.JSONNode data)
    {
        if (EquipTag != data[1].AsInt)
        {
            EquipTag = data[1].AsInt;
        }
        if (ItemNo != data[2].AsInt)
        {
            ItemNo = data[2].AsInt;
        }
        // Upgrade is set before setOptions, so options rebuilt below are scaled by the new level;
        // the setter's refresh only touches the old first option.
        Upgrade = data[5].AsInt;
        EquipExp = data[6].AsInt;
        EquipResetCount = data[8].AsInt;
        setOptions(data[3], data[4]);
    }
    /// <summary>
    /// Clears OptionList and refills it with main options first, then random ones, which keeps the
    /// main option at index 0 for the Upgrade setter.
    /// </summary>
    private void setOptions(SimpleJSON.JSONNode MainEquipOptions, SimpleJSON.JSONNode RandEquipOptions)
    {
        OptionList.Clear();
        setOptions(InfoData.EquipMainOptionList, MainEquipOptions);
        setOptions(InfoData.EquipRandOptionList, RandEquipOptions);
    }
    /// <summary>
    /// Each JSON entry is a pair [template index, value index]; an entry whose template index is
    /// not below the template count is skipped.
    /// </summary>
    private void setOptions(List<Option> FindOptionList, SimpleJSON.JSONNode EquipOptionData)
    {
        for (int i = 0; i < EquipOptionData.Count; i++)
        {
            if (FindOptionList.Count > EquipOptionData[i][0].AsInt)
            {
                Option option = FindOptionList[EquipOptionData[i][0].AsInt].Clone() as Option;
                option.Parent = this;
                option.OptionIndexValue = EquipOptionData[i][1].AsInt;
                option.UpdateOptionData();
                OptionList.Add(option);
            }
        }
    }
    /// <summary>
    /// One stat line of an item: ValueList holds the possible values, read as minimum at the first
    /// entry and maximum at the last, and OptionIndexValue picks one, with -1 meaning no value
    /// chosen.
    /// </summary>
    public class Option : System.ICloneable
    {
        private EncData _OptionIndexValue;
        private Equip _Parent;
        public Equip Parent
        {
            get
            {
                return _Parent;
            }
            set
            {
                _Parent = value;
            }
        }
        private ENUM_EQUIP_OPTION _OptionType;
        public ENUM_EQUIP_OPTION OptionType
        {
            get
            {
                return _OptionType;
            }
        }
        private List<EncData> _ValueList;
        private string _OptionName;
        private bool _IsPercent;
        private EncData _Value;
        /// <summary>
        /// RevertEncInt takes the struct by ref, so the possibly changed copy is written back into
        /// the list.
        /// </summary>
        private int getOptionValue(int index)
        {
            EncData data = ValueList[index];
            int returnValue = EncryptManager.RevertEncInt(ref data);
            ValueList[index] = data;
            return returnValue;
        }
        /// <summary>
        /// Shared by all options and read from client data on the first non-percent update.
        /// </summary>
        private static float UpgradePerPower = float.MinValue;
        public int Value
        {
            get
            {
                return EncryptManager.RevertEncInt(ref _Value);
            }
            set
            {
                _Value = EncryptManager.ConvertEncInt(value);
            }
        }
        public string OptionName
        {
            get
            {
                return _OptionName;
            }
        }
        /// <summary>
        /// CRI and BLOCK always display as percent whatever unit the JSON gave; IsAddPercent
        /// reports the JSON unit alone.
        /// </summary>
        public bool IsPercent
        {
            get
            {
                if (OptionType == ENUM_EQUIP_OPTION.CRI || OptionType == ENUM_EQUIP_OPTION.BLOCK)
                {
                    return true;
                }
                return _IsPercent;
            }
        }
        public bool IsAddPercent
        {
            get
            {
                return _IsPercent;
            }
        }
        protected string _OptionValueComment;
        public string OptionValueComment
        {
            get
            {
                return _OptionValueComment;
            }
        }
        private List<EncData> ValueList
        {
            get
            {
                return _ValueList;
            }
        }
        public int OptionIndexValue
        {
            get
            {
                return EncryptManager.RevertEncInt(ref _OptionIndexValue);
            }
            set
            {
                _OptionIndexValue = EncryptManager.ConvertEncInt(value);
            }
        }
        protected Option()
        {
            _ValueList = new List<EncData>();
            Value = 0;
        }
        /// <summary>
        /// Expects [type name, unit, value array]; any other count leaves the type at its default,
        /// no values and an empty name, and a type name not in the enum also leaves the default
        /// type.
        /// </summary>
        public Option(JSONNode OptionJson) : this()
        {
            if (OptionJson.Count == 3)
            {
                if (Enum.IsDefined(typeof(ENUM_EQUIP_OPTION), OptionJson[0].Value))
                {
                    _OptionType = (ENUM_EQUIP_OPTION)Enum.Parse(typeof(ENUM_EQUIP_OPTION), OptionJson[0].Value);
                }
                _OptionName = SingleInstance<StringManager>.Instance.getString(CommonNew.StrBuilder1.AppendFormat("EquipOption{0}", (int)OptionType).ToString());
                // The option counts as percent only when the unit text is exactly "%".
                _IsPercent = OptionJson[1].Value.CompareTo("%") == 0;
                for (int i = 0; i < OptionJson[2].Count; i++)
                {
                    _ValueList.Add(EncryptManager.ConvertEncInt(OptionJson[2][i].AsInt));
                }
            }
            // A fresh template has no chosen value, so its text becomes the range of its value
            // table.
            OptionIndexValue = -1;
            UpdateOptionData();
        }
        public int MinValue
        {
            get
            {
                if (ValueList.Count > 0)
                {
                    return getOptionValue(0);
                }
                return 0;
            }
        }
        public int MaxValue
        {
            get
            {
                if (ValueList.Count > 0)
                {
                    return getOptionValue(ValueList.Count - 1);
                }
                return 0;
            }
        }
        public void UpdateOptionData()
        {
            if (OptionIndexValue >= 0)
            {
                // Clamps the index into the table: index 7 with five values reads entry 4, and an
                // empty table gives index 0.
                int Index = Mathf.Max(0, Mathf.Min(OptionIndexValue, ValueList.Count - 1));
                Value = getOptionValue(Index);
                if (!IsPercent)
                {
                    if (UpgradePerPower == float.MinValue)
                    {
                        UpgradePerPower = float.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("EquipUpgradePower"), System.Globalization.CultureInfo.InvariantCulture);
                    }
                    // Non-percent values grow linearly with the parent's upgrade: base 100 with
                    // power 0.05 at upgrade 3 becomes 100 * 1.15 = 115; percent values are not
                    // scaled and need no parent.
                    Value = NGUIManager.RoundToInt(Value * (1.0f + UpgradePerPower * Parent.Upgrade));
                }
                StringBuilder builder = CommonNew.StrBuilder1;
                builder.AppendFormat("{0}", Value);
                if (IsPercent)
                {
                    builder.Append("%");
                }
                _OptionValueComment = builder.ToString();
            }
            else
            {
                StringBuilder builder = CommonNew.StrBuilder1;
                // First pass writes the minimum, second writes " ~ " and the maximum: values 10,
                // 20, 30 give "10 ~ 30", with "%" after each number for percent options.
                for (int i = 0; i < 2; i++)
                {
                    int Value = 0;
                    switch (i)
                    {
                        case 0:
                            Value = MinValue;
                            break;
                        default:
                            builder.AppendFormat(" ~ ");
                            Value = MaxValue;
                            break;
                    }
                    builder.AppendFormat("{0}", Value);
                    if (IsPercent)
                    {
                        builder.Append("%");
                    }
                }
                _OptionValueComment = builder.ToString();
            }
        }
        /// <summary>
        /// Shallow copy: the clone shares ValueList with the original, while its value, index and
        /// text fields become independent once reassigned.
        /// </summary>
        public object Clone()
        {
            Option returnOption = this.MemberwiseClone() as Option;
            return returnOption;
        }
    }
}
