using System;

/// <summary>
/// 보상/가방에 들어가는 모든 오브젝트(아이템, 크리쳐)의 공통 부모
/// </summary>
public abstract class CommonObj : ICloneable
{
	public enum ENUM_COMMON_TYPE
	{
		ITEM = 0,
		CREATURE = 1,
	}
	public enum ENUM_BOX_TYPE
	{
		NORMAL = 0,
		GOOD = 1,
	}
	protected ENUM_COMMON_TYPE _Type;
	public ENUM_COMMON_TYPE Type
	{
		get { return _Type; }
	}
	public abstract string ObjectName { get; }
	public abstract string ObjectShortName { get; }
	public abstract int ObjectAmount { get; }
	public abstract int ObjectRarity { get; }
	public abstract string ObjectAtlas { get; }
	public abstract string ObjectImage { get; }
	public virtual ENUM_BOX_TYPE BoxType
	{
		get { return ENUM_BOX_TYPE.NORMAL; }
	}
	/// <summary>별 Index 가 비욘드로 오른 별인지</summary>
	public virtual bool IsBeyondGrade(int Index)
	{
		return false;
	}
	/// <summary>지금 받을 수 없는 보상인지 (IsMessage : 이유를 알린다)</summary>
	public virtual bool IsProductLock(bool IsMessage)
	{
		return false;
	}
	public virtual object Clone()
	{
		return MemberwiseClone();
	}
}
