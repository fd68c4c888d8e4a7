/*
 * Runs the guild-join page. Search and refresh buttons share one handler, which first clears any
 * highlighted guild row and the selected-order index. It then requests either a name search or the
 * top guild list. Both requests answer to ResponseGuildData, which shows the first guild in the
 * info panel, hands the whole list to the list panel and resets the sort label.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using SimpleJSON;


/// <summary>
/// 길드 가입 메인 페이지
/// </summary>
public class Cell_GuildJoin : Common_Init {

	[SerializeField]
	private UIInput InputData;

	[SerializeField]
	private UIButton SearchButton;

	[SerializeField]
	private UIButton RefreshButton;

	[SerializeField]
	private Cell_GuildList Cell_GuildListArea;

	[SerializeField]
	private Cell_GuildInfo Cell_GuildInfoArea;

	protected override void onInit()
	{
		base.onInit();

		InputData.activeTextColor = Color.black;
		InputData.label.color = Color.black;

        // Each typed character is passed through GameManager.CheckInput before it is accepted.
        InputData.onValidate = new UIInput.OnValidate(SingleInstance<GameManager>.Instance.CheckInput);

		EventDelegate onClickGuildSearch = new EventDelegate();
		// The handler is bound by this exact string, so renaming the method would unbind both
		// buttons.
		onClickGuildSearch.Set(this, "OnClicnButton");
		onClickGuildSearch.parameters[0].value = SearchButton;
		SearchButton.onClick.Add(onClickGuildSearch);

		EventDelegate onClickGuildRefresh = new EventDelegate();
		onClickGuildRefresh.Set(this, "OnClicnButton");
		onClickGuildRefresh.parameters[0].value = RefreshButton;
		RefreshButton.onClick.Add(onClickGuildRefresh);
		
	}

	protected override void onStart()
	{
		base.onStart();
	}
	//-- OnClicnButton == 길드가입에 대한 클릭 메소드
	private void OnClicnButton(UIButton targetButton)
	{
        // The row highlight and selected order are cleared before either request, even when the
        // search is then skipped.
        if (Cell_GuildJoinData.selectedCell != null)
            Cell_GuildJoinData.selectedCell.SelectedBgStatus(false);

        GuildData.DataNoOrderSelected = 0;

		if (targetButton == SearchButton)
		{
			
			// The search is skipped while the label still shows the localized GuildMakeBasic text.
			if (InputData.label.text.CompareTo(SingleInstance<StringManager>.Instance.getString("GuildMakeBasic")) != 0) {
				Dictionary<string, string> postData = new Dictionary<string, string>();
				postData.Add("guild_name", InputData.label.text);
                SingleInstance<NetworkManager>.Instance.requestApi("game_guild/guild_search.php", postData, ResponseGuildData, Popup_Loading.LoadingType.Basic, WWWEx.ENUM_PROGRESS_TYPE.API, true, true);
			}
		}
		else if(targetButton == RefreshButton)
		{
			Dictionary<string, string> postData = new Dictionary<string, string>();
			// Fixed values are sent as strings, and the response uses the same handler as search.
			postData.Add("top_type", ((int)0).ToString());
			postData.Add("is_request", ((int)1).ToString());
			SingleInstance<NetworkManager>.Instance.requestApi("game_guild/guild_top_list.php", postData, ResponseGuildData, Popup_Loading.LoadingType.Basic, WWWEx.ENUM_PROGRESS_TYPE.API, true, true);

		}
	}

	//-- ResponseGuildDataBasic == 길드 정보에 대한 Data Set
	private void ResponseGuildDataBasic(JSONNode json) {
		//데이터 넣어주기
		List<GuildData>  search = SingleInstance<GuildManager>.Instance.GetGuildDataList(json);
		// The first guild in the result fills the info panel and its address subtitle.
		if(search != null && search.Count >0) {
			Cell_GuildInfoArea.SetGuildDataInfo(search[0]);
			Cell_GuildInfoArea.GuildInfoData.SetGuildData(search[0], GuildInfoData.ENUM_GUILD_SUBTITLE_TYPE.GUILD_ADDRESS, GuildInfoData.ENUM_GUILD_HUMAN_POSITION.RIGHT); 
		}
		// Only a null list is ignored. An empty list is still handed to the list panel, together
		// with the join request button held by GuildManager.
		if(search != null) {
			Cell_GuildListArea.setGuildList(true, search, SingleInstance<GuildManager>.Instance.Cell_GuildInfoArea.GuildJoinRequestBtn);
		}
	}

	//-- ResponseGuildData == 길드 정보에 대한 응답
	public void ResponseGuildData(JSONNode json) {
		// Public because both the search and the top-list requests use it as their callback.
		if(SingleInstance<GuildManager>.Instance.ResponseGuildJson(json))
		{

			if(SingleInstance<GuildManager>.Instance.ResponseGuildJson(json)) {
				ResponseGuildDataBasic(json);
				// After each new list, the sort label is reset to index 0.
				Cell_GuildListArea.SortTabObj.setNowSortLabel(0);
			}
		}
	}


}
