/*
 * Shows one mail entry. Setting UserMail refreshes the message text, the reward name and the event
 * badge, places the detail label around the badge, and passes the reward object to a reward cell
 * that onInit creates. setEvent rebinds the receive button. onInit must run before UserMail is
 * set, because the setter writes to RewardItem.
 */
using UnityEngine;
using System;

public class Cell_Mail : Common_Init 
{
	public UILabel RewardLabel;
	public UILabel DetailLabel;
	public UISprite EventSprite;
	public UIButton RewardBtn;

	private Mail _UserMail;

	Cell_ItemDefaultInfo RewardItem;

	public Mail UserMail
	{
		get
		{
			return _UserMail;
		}
		set
		{
			_UserMail = value;
			if(_UserMail != null)
			{
                UserMail.UpdateMailMessage();
				DetailLabel.text = UserMail.Message;
				RewardLabel.text = UserMail.MailItem.ObjectName;
				EventSprite.cachedGameObject.SetActive(false);

				switch(UserMail.MailItem.Type)
				{
					case CommonObj.ENUM_COMMON_TYPE.ITEM:
					{
						Item setItem = UserMail.MailItem as Item;
						EventSprite.cachedGameObject.SetActive(setItem.ItemIsEvent);	
					} break;
				}

				if(EventSprite.cachedGameObject.activeSelf)
				{
					// The label starts at the badge's x plus its width plus 10. For example, x 20
					// and width 40 give x 70.
					DetailLabel.cachedTransform.localPosition = new Vector3(EventSprite.cachedTransform.localPosition.x + EventSprite.width + 10f, EventSprite.cachedTransform.localPosition.y, 0f);
				}else{
					DetailLabel.cachedTransform.localPosition = EventSprite.cachedTransform.localPosition;
				}
					
				RewardItem.UserObj = UserMail.MailItem;
			}
		}
	}
	
	public void setEvent(EventDelegate del)
	{
		// The list is cleared first so that a reused cell keeps only the latest handler.
		RewardBtn.onClick.Clear();
		RewardBtn.onClick.Add(del);
	}

	protected override void onInit()
	{
		base.onInit();
		
		GameObject prefabItem = Resources.Load("Prefabs/UI/Common/Cell_ItemDefault") as GameObject;
		RewardItem = NGUITools.AddChild(cachedGameObject, prefabItem).GetComponent<Cell_ItemDefaultInfo>();
		RewardItem.cachedTransform.localPosition = new Vector3(-500f, 0f, 0f);
	}
}
