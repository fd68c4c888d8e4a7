using SimpleJSON;

/// <summary>
/// 유저의 아레나 정보 : 오늘 한 횟수, 진행 라운드, 보상
/// </summary>
public class Arena
{
	/// <summary>입장 비용 : 클라이언트 데이터 [재화 종류, 기본 가격, 레벨당 가격]</summary>
	public class ArenaStmina
	{
		private JSONNode PriceData;
		public ArenaStmina(string ClientKey)
		{
			PriceData = JSON.Parse(SingleInstance<ClientDataManager>.Instance.getClientData(ClientKey));
		}
		public Item.ENUM_ITEM_BUY_TYPE StaminaType
		{
			get { return PriceData != null ? Item.getItemBuyType(PriceData[0].Value) : Item.ENUM_ITEM_BUY_TYPE.STAMINA; }
		}
		/// <summary>유저 레벨에서의 입장 가격</summary>
		public int Price(int UserLevel)
		{
			if (PriceData == null)
			{
				return 0;
			}
			return PriceData[1].AsInt + PriceData[2].AsInt * UserLevel;
		}
	}

	private ArenaStmina _ArenaStaminaData;
	public ArenaStmina ArenaStaminaData
	{
		get
		{
			if (_ArenaStaminaData == null)
			{
				_ArenaStaminaData = new ArenaStmina("ArenaStamina");
			}
			return _ArenaStaminaData;
		}
	}

	/// <summary>오늘 입장한 횟수</summary>
	public int UserArenaCount { get; set; }
	/// <summary>진행 중인 라운드 (연승)</summary>
	public int UserArenaRound { get; set; }
	/// <summary>받을 수 있는 드래프트 보상이 있다</summary>
	public bool IsArenaDraftReward { get; set; }
	/// <summary>아레나 전투 결과 보상 (0 : 없음)</summary>
	public int UserArenaResultReward { get; set; }
	/// <summary>이벤트로 늘어난 입장 횟수</summary>
	public int AddCount { get; set; }

	public int MaxInCount
	{
		get { return int.Parse(SingleInstance<ClientDataManager>.Instance.getClientData("ArenaMaxCount")) + AddCount; }
	}
	public int RemainCount
	{
		get { return MaxInCount - UserArenaCount; }
	}
	public bool IsEnableArena
	{
		get { return RemainCount > 0; }
	}
}
