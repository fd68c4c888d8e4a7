/*
 * Animates a dropped reward chest. setItem binds it to its CommonObj and reparents it under the
 * scene's reward area. setStartShow plays a sound, picks the chest sprite and pops the chest up
 * from zero scale. iTween's oncomplete then calls toSmall, which registers the drop and shrinks
 * the chest. toFinish hides it at the end.
 */
using UnityEngine;
using System.Collections;

public class rewardItemInfo : Common_Cached {

	public CommonObj.ENUM_BOX_TYPE kind = CommonObj.ENUM_BOX_TYPE.NORMAL;
	public int count = 0;
	public UISprite itemSprite;
	public ParticleControl lightParticleControl;
	public ParticleControl smokeParticleControl;
	
	private CommonObj rewardObject;
	public CommonObj RewardObject
	{
		get{return rewardObject;}
	}

	public void setItem(CommonObj targetItem) 
	{
		rewardObject = targetItem;
		// Reparents the chest and resets its scale to 1, so its later animation starts from a
		// known size.
		cachedTransform.parent = SingleInstance<BattleDataManager>.Instance.getSceneControl().RewardItemsArea;
		cachedTransform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		kind = targetItem.BoxType;
	}
	
	public void setStartShow() 
	{
		SingleInstance<SoundManager>.Instance.playEffect( "Sound_GamePlay_Basic", "itemDrop", false , 1 );

		// Box types other than GOOD and NORMAL keep whatever sprite name is already set.
		switch(kind)
		{
		case CommonObj.ENUM_BOX_TYPE.GOOD:
			itemSprite.spriteName = "chest2";
			break;
			
		case CommonObj.ENUM_BOX_TYPE.NORMAL:
			itemSprite.spriteName = "chest1";
			break;
		}
		
		// The move up and the grow to 1 run together for 0.5 s. Ignoring time scale lets them play
		// while the game's time scale is changed.
		transform.localScale = new Vector3(0,0,0);
		
		Vector3 newPos = cachedTransform.localPosition;
		newPos.y += 200;

		Hashtable paramTable = new Hashtable();
		
		paramTable.Add("looptype", iTween.LoopType.none);
		paramTable.Add("islocal", true);
		paramTable.Add("easetype", iTween.EaseType.easeInOutQuart);
		paramTable.Add("time", 0.5f);
		paramTable.Add("delay", 0);
		paramTable.Add("ignoretimescale", true);
		paramTable.Add("position", newPos);
		iTween.MoveTo(gameObject, paramTable);
		
		Hashtable paramTable2 = new Hashtable();
		
		paramTable2.Add("looptype", iTween.LoopType.none);
		paramTable2.Add("islocal", true);
		paramTable2.Add("easetype", iTween.EaseType.easeOutBack);
		paramTable2.Add("delay", 0);
		paramTable2.Add("time", 0.5f);
		paramTable2.Add("scale", new Vector3(1.0f,1.0f,1.0f));
		paramTable2.Add("ignoretimescale", true);
		// iTween calls toSmall by name on this object, so renaming that method would silently
		// break the chain.
		paramTable2.Add("oncompletetarget", gameObject);
		paramTable2.Add("oncomplete", "toSmall");
		iTween.ScaleTo(gameObject, paramTable2);
				
		// Turning the object off and then on makes it activate again even if it was already
		// active.
		smokeParticleControl.cachedGameObject.SetActive(false);
		smokeParticleControl.cachedGameObject.SetActive(true);
		smokeParticleControl.SetSortingOrder(10,0,NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
	}
	
	/// <summary>
	/// Reports the drop by kind, replays the light particles, then shrinks the chest to zero after
	/// 0.2 s over 0.3 s. The whole show takes about 1 second.
	/// </summary>
	private void toSmall()
	{
		SingleInstance<BattleDataManager>.Instance.getSceneControl().setAddDropBox(kind);
		lightParticleControl.cachedGameObject.SetActive(false);
		lightParticleControl.cachedGameObject.SetActive(true);
		lightParticleControl.SetSortingOrder(10,0,NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
		
		Hashtable paramTable = new Hashtable();
		
		paramTable.Add("looptype", iTween.LoopType.none);
		paramTable.Add("islocal", true);
		paramTable.Add("easetype", iTween.EaseType.easeInBack);
		paramTable.Add("delay", 0.2f);
		paramTable.Add("time", 0.3f);
		paramTable.Add("scale", new Vector3(0,0,0));
		paramTable.Add("ignoretimescale", true);
		paramTable.Add("oncompletetarget", gameObject);
		paramTable.Add("oncomplete", "toFinish");
		iTween.ScaleTo(gameObject, paramTable);
	}
	
	private void toFinish()
	{
		cachedGameObject.SetActive(false);
	}
}
