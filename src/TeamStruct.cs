/*
 * Holds twelve party or slot numbers, one for each game mode, and keeps each only in EncData form
 * behind an int property. Every setter converts the int with EncryptManager.ConvertEncInt, and
 * every getter converts it back with RevertEncInt, so callers only ever handle plain ints. Because
 * this is a struct, a copy taken from a field or collection is independent, and setting a property
 * on that copy leaves the original unchanged.
 */
using UnityEngine;

//단위 팀 구조체
public struct TeamStruct
{
    //일반 PVE 파티 번호
    EncData _PVE_1_Pos;
    //일반 PVE 파티 번호
    EncData _PVE_2_Pos;
    //일반 PVE 파티 번호
    EncData _PVE_3_Pos;
    //초월 콘텐츠 번호
    EncData _BEYOND_Pos;
    //아레나 나이트 메어
    EncData _ARENA_KNIGHT_Pos;
    //아레나 드래프트 메어
    EncData _ARENA_DRAFT_Pos;
    //아레나 배틀 파티 번호
    EncData _ARENA_BATTLE_Pos;
    //급습방어 파티 번호
    EncData _RUMBLE_BATTLE_DEFENDER_Pos;
    //급습배틀 파티 번호
    EncData _RUMBLE_BATTLE_Pos;
    //길드 마스코트 파티 번호
    EncData _GUILD_MASCOT_Pos;
    //낸투 방어 파티 번호
    EncData _GUILD_NANTOO_DEFENDER_Pos;
    //낸투파견 파티 번호
    EncData _GUILD_NANTOO_BATTLE_Pos;

    public int PVE_1_Pos
    {
        // The field is passed by reference, so anything RevertEncInt writes back to it lands in
        // this instance rather than in a temporary copy.
        get { return EncryptManager.RevertEncInt(ref _PVE_1_Pos); }
        // Each assignment replaces the whole stored EncData, and no plain int is kept alongside
        // it.
        set { _PVE_1_Pos = EncryptManager.ConvertEncInt(value); }
    }

    public int PVE_2_Pos
    {
        get { return EncryptManager.RevertEncInt(ref _PVE_2_Pos); }
        set { _PVE_2_Pos = EncryptManager.ConvertEncInt(value); }
    }

    public int PVE_3_Pos
    {
        get { return EncryptManager.RevertEncInt(ref _PVE_3_Pos); }
        set { _PVE_3_Pos = EncryptManager.ConvertEncInt(value); }
    }

    public int BEYOND_Pos
    {
        get { return EncryptManager.RevertEncInt(ref _BEYOND_Pos); }
        set { _BEYOND_Pos = EncryptManager.ConvertEncInt(value); }
    }

    public int ARENA_KNIGHT_Pos
    {
        get { return EncryptManager.RevertEncInt(ref _ARENA_KNIGHT_Pos); }
        set { _ARENA_KNIGHT_Pos = EncryptManager.ConvertEncInt(value); }
    }

    public int ARENA_DRAFT_Pos
    {
        get { return EncryptManager.RevertEncInt(ref _ARENA_DRAFT_Pos); }
        set { _ARENA_DRAFT_Pos = EncryptManager.ConvertEncInt(value); }
    }

    public int ARENA_BATTLE_Pos
    {
        get { return EncryptManager.RevertEncInt(ref _ARENA_BATTLE_Pos); }
        set { _ARENA_BATTLE_Pos = EncryptManager.ConvertEncInt(value); }
    }

    /// <summary>
    /// The defender and battle slots for this mode are stored in separate fields, so they can hold
    /// different numbers.
    /// </summary>
    public int RUMBLE_BATTLE_DEFENDER_Pos
    {
        get { return EncryptManager.RevertEncInt(ref _RUMBLE_BATTLE_DEFENDER_Pos); }
        set { _RUMBLE_BATTLE_DEFENDER_Pos = EncryptManager.ConvertEncInt(value); }
    }

    public int RUMBLE_BATTLE_Pos
    {
        get { return EncryptManager.RevertEncInt(ref _RUMBLE_BATTLE_Pos); }
        set { _RUMBLE_BATTLE_Pos = EncryptManager.ConvertEncInt(value); }
    }

    public int GUILD_MASCOT_Pos
    {
        get { return EncryptManager.RevertEncInt(ref _GUILD_MASCOT_Pos); }
        set { _GUILD_MASCOT_Pos = EncryptManager.ConvertEncInt(value); }
    }

    public int GUILD_NANTOO_DEFENDER_Pos
    {
        get { return EncryptManager.RevertEncInt(ref _GUILD_NANTOO_DEFENDER_Pos); }
        set { _GUILD_NANTOO_DEFENDER_Pos = EncryptManager.ConvertEncInt(value); }
    }

    /// <summary>
    /// The guild defender and dispatch slots are likewise independent fields, each converted on its
    /// own.
    /// </summary>
    public int GUILD_NANTOO_BATTLE_Pos
    {
        get { return EncryptManager.RevertEncInt(ref _GUILD_NANTOO_BATTLE_Pos); }
        set { _GUILD_NANTOO_BATTLE_Pos = EncryptManager.ConvertEncInt(value); }
    }
}
