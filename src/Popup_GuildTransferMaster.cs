/*
 * Lets the user pick a guild member from a scroll list and hand the master role to that member.
 * setGuildList resets the static member selection and rebuilds the list. On confirm, OnClickButton
 * reads the static Cell_GuildMemberData.selectedCell and sends game_guild/guild_boss_change.php.
 * On success the popup hides and the reply is passed to the guild info area through GuildManager;
 * three known error codes instead show a message that leaves the guild scene.
 */
using UnityEngine;

using System;
using System.Collections.Generic;

using SimpleJSON;

public class Popup_GuildTransferMaster : PopupInstance<Popup_GuildTransferMaster>
{
	[SerializeField]
    private UltimateScroll              _UltimateScroll;

    [SerializeField]
    private UIButton                    _ConfirmButton;

    [SerializeField]
    private UIButton                    _CencelButton;

    private List<Cell_GuildMemberData>  Cell_GuildMemberDataList;
    private List<GuildMemberData>       GuildMemberDataList;

    static Popup_GuildTransferMaster()
    {
        _IsPreventTouch = true;
        // A background is shown behind the popup, but tapping it does not close the popup.
        _IsBg = true;
        _IsBgExit = false;
        _PopupName = "Prefabs/UI/Popup/Popup_Guild/GuildTransferMaster/Popup_GuildTransferMaster";
    }

    protected override void onInit()
    {
        base.onInit();

        EventDelegate tempEvent = new EventDelegate();
        tempEvent.Set(this, "OnClickButton");
        tempEvent.parameters[0].value = _ConfirmButton;
        _ConfirmButton.onClick.Add(tempEvent);

        tempEvent = new EventDelegate();
        tempEvent.Set(this, "OnClickButton");
        tempEvent.parameters[0].value = _CencelButton;
        _CencelButton.onClick.Add(tempEvent);
    }

    protected override void onStart()
    {
        base.onStart();
    }

    void OnClickButton(UIButton targetButton)
    {
        if (targetButton == _ConfirmButton)
        {
            // Confirm with nothing selected does nothing.
            if (Cell_GuildMemberData.selectedCell != null)
            {
                int targetUserNo = Cell_GuildMemberData.selectedCell.TargetData.GuildUser.No;

                Dictionary<string, string> param = new Dictionary<string, string>();
                param.Add("target_user_no", targetUserNo.ToString());
                SingleInstance<NetworkManager>.Instance.requestApi("game_guild/guild_boss_change.php", param, ResponseGuildData, Popup_Loading.LoadingType.Basic, WWWEx.ENUM_PROGRESS_TYPE.API, true, true);
            }
        }
        else if(targetButton == _CencelButton)
        {
            onClickExit();
        }
    }

    public void ResponseGuildData(JSONNode json)
    {
        if (SingleInstance<GuildManager>.Instance.ResponseGuildJson(json))
        {
            if (json["error"] != null)
            {
                // Only these three codes show a message; any other error code leaves the popup
                // open with no message.
                switch ((string)json["error"])
                {
                    case "already_guild_drop":  // 유저가 이미 탈퇴한 유저
                    case "no_guild_boss":       // 해당 길드에 문주가 없음
                    case "guild_different":     // 이미 탈퇴한 길드
                        Action callMethod = SingleInstance<GuildManager>.Instance.ExitGuildScene;
                        Popup_Message.Show().setPopupCencel(SingleInstance<StringManager>.Instance.getString("GuildCommonError"), callMethod);
                        break;
                }
            }
            else
            {
                // The popup is hidden before the guild info area refreshes from the same reply.
                PopupInstance<Popup_GuildTransferMaster>.Hide();
                SingleInstance<GuildManager>.Instance.AreaGuildShowInfo.responseGuildInfo(json);
            }
        }
    }

    private int getGuildCount()
    {
        return GuildMemberDataList.Count;
    }

    private void setGuildCell(int CellIndex, int index)
    {
        Cell_GuildMemberDataList[CellIndex].TargetData = GuildMemberDataList[index];
    }

    public void setGuildList(List<GuildMemberData> dataList)
    {
        //길드 맴버 선택 데이터
        Cell_GuildMemberData.selectedCell = null;
        // The selection is static and shared by all member cells, so the selected cell is cleared
        // and DataNoOrderSelected is reset to 0 before a new list is shown; otherwise confirm
        // could act on a cell from an earlier list.
        GuildMemberData.DataNoOrderSelected = 0;

        // The caller's list is kept by reference and read by the scroll callbacks.
        GuildMemberDataList = dataList;

        // The scroll transform and the panel clip offset are zeroed so a reused popup opens at the
        // start of the list.
        _UltimateScroll.cachedTransform.localPosition = Vector3.zero;
        _UltimateScroll.ScrollView.panel.clipOffset = Vector2.zero;

        // The pool is built only once; its cells get the shared drag scroll view, and their member
        // detail info is turned off.
        if (!_UltimateScroll.IsInit)
        {
            GameObject objectPrefab = Resources.Load("Prefabs/UI/Popup/Popup_Guild/GuildNew/Cell_GuildMemberSmallData") as GameObject;
            Cell_GuildMemberDataList = _UltimateScroll.setUltimateScroll<Cell_GuildMemberData>(objectPrefab, getGuildCount, setGuildCell);

            for (int i = 0; i < Cell_GuildMemberDataList.Count; i++)
            {
                Cell_GuildMemberData ElementCell    = Cell_GuildMemberDataList[i] as Cell_GuildMemberData;
                ElementCell.DragScrollView.scrollView = _UltimateScroll.ScrollView;
                ElementCell.IsMemberDetailInfoShow = false;
            }
        }

        // Every pooled cell's selected background is cleared, since pooled cells keep their look
        // between lists.
        for (int i = 0; i < Cell_GuildMemberDataList.Count; i++)
        {
            Cell_GuildMemberData Data = Cell_GuildMemberDataList[i] as Cell_GuildMemberData;
            Data.SelectedBgStatus(false);
        }

        _UltimateScroll.CallNotiAllCell();
        _UltimateScroll.ScrollView.ResetPosition();
    }
}
