/*
 * Spine animation that reads a date window from the client data "HolloweenDate", stored as a JSON
 * array. It reports whether the game's current date falls inside that window.
 */
using UnityEngine;
using Spine;
using SimpleJSON;
using System;

public class LobbyHalloween : SpineBasicAnimation {

	/* ====== 변수 모음 ======= */
	DateTime StartDate;
	DateTime EndDate;
	/* ====== 접근자 ======= */
	public bool IsActive
	{
		get
		{
			// Both ends are inclusive. With no stored data, both dates stay at default(DateTime),
			// so this is true only when NowDate equals that value.
			return (DateTime.Compare(SingleInstance<GameManager>.Instance.NowDate,StartDate) >= 0) && !(DateTime.Compare(SingleInstance<GameManager>.Instance.NowDate,EndDate) > 0);
		}
	}

	protected override void onInit ()
	{
		base.onInit ();

		string strClientKey = SingleInstance<ClientDataManager>.Instance.getClientData("HolloweenDate");
		if(string.IsNullOrEmpty(strClientKey) == false)
		{
			JSONNode Data = JSON.Parse(strClientKey);
			// Element 0 is the start and element 1 is the end. Both are parsed by
			// Convert.ToDateTime with the current culture.
			StartDate = Convert.ToDateTime(Data[0].Value);
			EndDate = Convert.ToDateTime(Data[1].Value);
		}
	}
}
