/*
 * Displays a game mode. Setting Mode fills the title and detail labels and loads the background
 * atlas from an asset bundle by the mode's atlas name. The button's normal sprite changes only
 * when the background sprite is on this same GameObject. Subclasses override IsEnableContent and
 * call UpdateContentEnable, which tints the background black when the content is off.
 */
using UnityEngine;

public class Cell_Mode : Common_Init {
	private UIButton _Button;

	private CommonMode _Mode;

	public UILabel ModeTitle;
	public UILabel ModeDetail;
	public UISprite ModeBg;
	
	public UIButton Button {
		get { return _Button; }
	}
	
	protected virtual bool IsEnableContent {
		get { return true; }
	}
	
	public virtual CommonMode Mode {
		get { return _Mode; }
		set {
			_Mode = value;
			
			if(Mode != null) {
				ModeTitle.text = Mode.ModeTitle;
				ModeDetail.text = Mode.ModeDetail;
				UIAtlas atlas = MonoSingleInstance<AssetBundleManager>.Instance.getBundleObjectForGameObject<UIAtlas>(Mode.ModeAtlas, Mode.ModeAtlas);
				ModeBg.atlas = atlas;
				ModeBg.spriteName = Mode.ModeBgImageName;

				if(ModeBg.cachedGameObject == cachedGameObject)
					Button.normalSprite = ModeBg.spriteName;
			}
		}
	} 
	
	protected override void onInit ()
	{
		base.onInit ();
		
		_Button = GetComponent<UIButton> ();
	}

	protected void UpdateContentEnable() {
		ModeBg.color = IsEnableContent ? Color.white : Color.black;
	}
}
