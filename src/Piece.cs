/// <summary>
/// Holds one collectible piece built from a data row: its number, the count needed, an activated
/// flag and the object the pieces complete into. The type name is matched case-sensitively against
/// ENUM_PIECE_TYPE, and any name it does not define falls back to CREATURE. For example, "ITEM"
/// gives ITEM but "item" gives CREATURE. CREATURE targets become an Ability built from the
/// completion number, and ITEM targets come from the game manager.
/// </summary>
public class Piece
{
	public enum ENUM_PIECE_TYPE : int
	{
		CREATURE,
		ITEM
	}

	protected Piece()
	{
	}

	public Piece(DataRow row)
	{
		_No = (int)row["piece_no"];
		_NeedCount = (int)row["piece_need_count"];

		int CompleteNo		= (int)row["piece_complete_no"];
		string Type			= (string)row["piece_type"];

		_Type = ENUM_PIECE_TYPE.CREATURE;
		if(System.Enum.IsDefined(typeof(ENUM_PIECE_TYPE), Type))
		{
			_Type = (ENUM_PIECE_TYPE)System.Enum.Parse(typeof(ENUM_PIECE_TYPE), Type);
		}

		switch(_Type)
		{
		case ENUM_PIECE_TYPE.CREATURE:
			_CompleteTarget = new Ability(CompleteNo);
			break;

		case ENUM_PIECE_TYPE.ITEM:
			_CompleteTarget = SingleInstance<GameManager>.Instance.makeItem(CompleteNo);
			break;
		}

		_activated = (int)row["activated"];
	}

	private CommonObj _CompleteTarget;
	public CommonObj CompleteTarget
	{
		get
		{
			return _CompleteTarget;
		}
	}

	private int _NeedCount;
	public int NeedCount
	{
		get
		{
			return _NeedCount;
		}
	}

	private ENUM_PIECE_TYPE _Type;
	public ENUM_PIECE_TYPE Type
	{
		get
		{
			return _Type;
		}
	}

	private int _No;
	public int No
	{
		get
		{
			return _No;
		}
	}

	private int _activated;
	public int Activated
	{
		get
		{
			return _activated;
		}
	}
}
