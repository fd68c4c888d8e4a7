/// <summary>
/// 크리쳐 소환서 (INFO_CREATURE_SUMMON) : 쓰면 정해진 크리쳐가 나온다
/// </summary>
public class CreatureSummon : Item
{
	public class CreatureSummonInfoData
	{
		public int SummonNo;
		public int CreatureNo;
		/// <summary>나오는 레어도 (0 : 크리쳐 기본)</summary>
		public int Rarity;
		public CreatureSummonInfoData(DataRow row)
		{
			SummonNo = (int)row["summon_no"];
			CreatureNo = (int)row["summon_creature_no"];
			Rarity = (int)row["summon_rarity"];
		}
	}

	private CreatureSummonInfoData SummonInfo;
	private Ability _TargetCreature;

	public CreatureSummon() : base()
	{
	}

	public Ability TargetCreature
	{
		get
		{
			// The creature is built once, on first access, and stays null while there is no summon
			// data.
			if (_TargetCreature == null && SummonInfo != null)
			{
				_TargetCreature = new Ability(SummonInfo.CreatureNo);
				// A positive summon_rarity overrides the creature's default rarity and recomputes
				// its status; 0 keeps the default.
				if (SummonInfo.Rarity > 0)
				{
					_TargetCreature.CharUserRarity = SummonInfo.Rarity;
					_TargetCreature.updateStatus();
				}
			}
			return _TargetCreature;
		}
	}

	protected override void initDB()
	{
		base.initDB();
		SummonInfo = SingleInstance<ClientDataManager>.Instance.getCreatureSummonData(ItemParam);
		// Dropping the cached creature lets the next access rebuild it from the data just loaded.
		_TargetCreature = null;
	}
}
