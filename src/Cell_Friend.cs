/*
 * Friend-list cell that switches between friend, recommendation, sent-request and received-request
 * layouts and fills in a user's level, nickname, last-connect time and friendliness. onInit caches
 * the user info transform and gathers the UIButtons under the four panels into ButtonList. Setting
 * CellType shows the matching panel and moves the info block. Setting UserFriend then writes the
 * labels and, for friend cells, the medal state. Set CellType before UserFriend, because the
 * UserFriend setter reads CellType to decide whether to touch the medal objects.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class Cell_Friend : Common_Init
{
    public enum ENUM_FRIEND_CELL_TYPE
    {
        SEARCH = -1,
        FRIEND = 0,
        REQUEST,     //친구신청중인 유저
        REQUESTED,     //친구신청이 들어온 유저
        RECOMMAND,
    }

    public GameObject FriendObj;
    public GameObject RecommandObj;
    public GameObject RequestObj;
    public GameObject AcceptObj;
    public UILabel LabelNickName;
    public UILabel LabelLastConnect;
    public UILabel LabelFriendly;
    public GameObject MedalMark;
    public GameObject MedalBtn;
    public GameObject UserInfoObj;
    Transform UserInfoTrans;
    public UISprite ChowallSprite;
    public UILabel LevelLabel;

    /// <summary>
    /// Filled once in onInit in the order friend, recommend, accept, request panels; it is null
    /// until onInit has run.
    /// </summary>
    List<UIButton> _ButtonList;
    public List<UIButton> ButtonList
    {
        get
        {
            return _ButtonList;
        }
    }

    User _UserFriend;
    public User UserFriend
    {
        get
        {
            return _UserFriend;
        }
        set
        {
            _UserFriend = value;
            // A null value is still stored, but all labels and medal objects keep what they showed
            // before.
            if (_UserFriend != null)
            {
                // Beyond-level users get a blue gradient, the BeyondLevel number and the sprite,
                // with the label shifted right to 40. In both branches the nickname starts 20 past
                // the label's end, e.g. a label 50 wide puts the nickname at 110 here and at 70 in
                // the else branch.
                if(User.IsBeyondLevel(UserFriend.Level.Value))
                {
                    LevelLabel.gradientBottom = new Color(36f / 255f, 207f / 255f, 1);
                    LevelLabel.text = UserFriend.BeyondLevel.ToString();
                    ChowallSprite.cachedGameObject.SetActive(true);
                    LevelLabel.cachedTransform.localPosition = new Vector3(40f, 0, 0);
                    LabelNickName.cachedTransform.localPosition = new Vector3(60f + LevelLabel.width, 0, 0);
                }
                else
                {
                    LevelLabel.gradientBottom = Color.white;
                    ChowallSprite.cachedGameObject.SetActive(false);
                    LevelLabel.text = CommonNew.StrBuilder.AppendFormat("Lv {0}", UserFriend.Level.Value).ToString();
                    LevelLabel.cachedTransform.localPosition = new Vector3(0, 0, 0);
                    LabelNickName.cachedTransform.localPosition = new Vector3(20f+LevelLabel.width, 0, 0);
                }

                LabelNickName.text = UserFriend.NickName;

                // Seconds since last connect, truncated to int. For example, 90000 gives 1 day 1
                // hour and shows only the day count, 3700 shows the hour text, and 59 or a
                // negative gap falls through to the one-minute text.
                int sec = (int)(SingleInstance<GameManager>.Instance.NowTime - UserFriend.LastConnect);
                TimeSpan MyTimeSpan = TimeSpan.FromSeconds(sec);

                if (MyTimeSpan.Days > 0)
                {
                    System.Text.StringBuilder s = CommonNew.StrBuilder;
                    s.Append(SingleInstance<StringManager>.Instance.getString("FriendLastConnect"));
                    s.Append(" : ");
                    s.AppendFormat(SingleInstance<StringManager>.Instance.getString("Day"), MyTimeSpan.Days);

                    LabelLastConnect.text = s.ToString();
                }
                else
                {
                    System.Text.StringBuilder s = CommonNew.StrBuilder;
                    s.Append(SingleInstance<StringManager>.Instance.getString("FriendLastConnect"));
                    s.Append(" : ");
                    if (MyTimeSpan.Hours > 0)
                    {
                        s.AppendFormat(SingleInstance<StringManager>.Instance.getString("Hour"), MyTimeSpan.Hours);
                    }
                    else if (MyTimeSpan.Minutes > 0)
                    {
                        s.AppendFormat(SingleInstance<StringManager>.Instance.getString("Minute"), MyTimeSpan.Minutes);
                    }
                    else
                    {
                        s.Append(SingleInstance<StringManager>.Instance.getString("OneMinute"));
                    }

                    LabelLastConnect.text = s.ToString();
                }
                LabelFriendly.text = CommonNew.StrBuilder.AppendFormat(SingleInstance<StringManager>.Instance.getString("FriendFriendly"), UserFriend.Friendly).ToString();

                // MedalPresentTime above zero shows the mark in place of the send button; other
                // cell types leave both objects untouched.
                if (CellType == ENUM_FRIEND_CELL_TYPE.FRIEND)
                {
                    if (UserFriend.MedalPresentTime > 0)
                    {
                        MedalMark.SetActive(true);
                        MedalBtn.SetActive(false);
                    }
                    else
                    {
                        MedalMark.SetActive(false);
                        MedalBtn.SetActive(true);
                    }
                }
            }
        }
    }
    ENUM_FRIEND_CELL_TYPE _CellType;
    public ENUM_FRIEND_CELL_TYPE CellType
    {
        get
        {
            return _CellType;
        }
        set
        {
            _CellType = value;
            // SEARCH has no case, so the four panels keep whatever state they had.
            switch (CellType)
            {
                case ENUM_FRIEND_CELL_TYPE.FRIEND:
                    FriendObj.SetActive(true);
                    RecommandObj.SetActive(false);
                    RequestObj.SetActive(false);
                    AcceptObj.SetActive(false);
                    break;
                case ENUM_FRIEND_CELL_TYPE.RECOMMAND:
                    FriendObj.SetActive(false);
                    RecommandObj.SetActive(true);
                    RequestObj.SetActive(false);
                    AcceptObj.SetActive(false);
                    break;
                case ENUM_FRIEND_CELL_TYPE.REQUEST:
                    FriendObj.SetActive(false);
                    RecommandObj.SetActive(false);
                    RequestObj.SetActive(true);
                    AcceptObj.SetActive(false);
                    break;
                case ENUM_FRIEND_CELL_TYPE.REQUESTED:
                    FriendObj.SetActive(false);
                    RecommandObj.SetActive(false);
                    RequestObj.SetActive(false);
                    AcceptObj.SetActive(true);
                    break;
            }
            // Friend cells raise the info block to y 45 and the last-connect label to -10 to fit
            // the friendliness label. Every other type, SEARCH included, uses 30 and -30 and hides
            // it. This needs UserInfoTrans from onInit, so CellType can only be set after
            // initialisation.
            if (CellType == ENUM_FRIEND_CELL_TYPE.FRIEND)
            {
                UserInfoTrans.localPosition = new Vector3(UserInfoTrans.localPosition.x, 45f, 0);
                LabelLastConnect.cachedTransform.localPosition = new Vector3(LabelLastConnect.cachedTransform.localPosition.x, -10f, 0);
                LabelFriendly.cachedGameObject.SetActive(true);
            }
            else
            {
                UserInfoTrans.localPosition = new Vector3(UserInfoTrans.localPosition.x, 30f, 0);
                LabelLastConnect.cachedTransform.localPosition = new Vector3(LabelLastConnect.cachedTransform.localPosition.x, -30f, 0);
                LabelFriendly.cachedGameObject.SetActive(false);
            }
        }
    }

    protected override void onInit()
    {
        base.onInit();
        // Cached here because the CellType setter moves this transform on every change.
        UserInfoTrans = UserInfoObj.transform;
        _ButtonList = new List<UIButton>();

        // Passing true includes buttons on inactive objects, so buttons in currently hidden panels
        // are collected too.
        UIButton[] FriendButtonList = FriendObj.GetComponentsInChildren<UIButton>(true);

        for (int i = 0; i < FriendButtonList.Length; ++i)
        {
            _ButtonList.Add(FriendButtonList[i]);
        }

        UIButton[] RecommandButtonList = RecommandObj.GetComponentsInChildren<UIButton>(true);

        for (int i = 0; i < RecommandButtonList.Length; ++i)
        {
            _ButtonList.Add(RecommandButtonList[i]);
        }

        UIButton[] AcceptButtonList = AcceptObj.GetComponentsInChildren<UIButton>(true);

        for (int i = 0; i < AcceptButtonList.Length; ++i)
        {
            _ButtonList.Add(AcceptButtonList[i]);
        }

        UIButton[] RequestButtonList = RequestObj.GetComponentsInChildren<UIButton>(true);

        for (int i = 0; i < RequestButtonList.Length; ++i)
        {
            _ButtonList.Add(RequestButtonList[i]);
        }
    }    
}
