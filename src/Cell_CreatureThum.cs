/*
 * Shows a creature thumbnail cell. Setting UserCreature either fills and shows the portrait,
 * attribute, type, level and upgrade widgets, or hides them all when the value is null. In both
 * cases the background gets a rarity frame, and the button's normal sprite is set to match it.
 * onInit must run before any assignment, because it fetches the background sprite and records the
 * level label's starting position, and the setter uses both.
 */
using UnityEngine;

public class Cell_CreatureThum : Cell_CreatureRarity {
	UISprite BgSprite;
	public UISprite ThumSprite;
	public UISprite AttributeSprite;
	public UISprite TypeSprite;

	public UILabel LevelLabel;
	public UILabel UpgradeLabel;

	Vector3 LevelLabelOriginPos;

	public override Ability UserCreature {
		get {
			return base.UserCreature;
		}
		set {
			base.UserCreature = value;
			
			if(UserCreature != null) {
				ThumSprite.cachedGameObject.SetActive(true);
				AttributeSprite.cachedGameObject.SetActive(true);
				TypeSprite.cachedGameObject.SetActive(true);
				LevelLabel.cachedGameObject.SetActive(true);
				UpgradeLabel.cachedGameObject.SetActive(true);

				SingleInstance<GameManager>.Instance.setThumImage(ThumSprite, UserCreature, false);
				AttributeSprite.spriteName = Ability.getAttributeSpriteName(UserCreature);
				TypeSprite.spriteName = Ability.getTypeSpriteName(UserCreature);
				SingleInstance<GameManager>.Instance.setCreatureLevelLabel(LevelLabel, UserCreature);
				
				if(UserCreature.CharUpgrade > 0) {
					UpgradeLabel.cachedGameObject.SetActive(true);
					UpgradeLabel.text = CommonNew.StrBuilder.AppendFormat("{0}{1}", 
					                                                          SingleInstance<StringManager>.Instance.getString("Upgrade"), 
					                                                          UserCreature.CharUpgrade).ToString();
					LevelLabel.cachedTransform.localPosition = LevelLabelOriginPos;
				} else {
					// With no upgrade, the label's x becomes minus half its width. The division is
					// on integers, so a width of 41 gives -20, and y and z keep their recorded
					// values. With an upgrade, the label goes back to its recorded position.
					LevelLabel.cachedTransform.localPosition = new Vector3(-LevelLabel.width / 2, LevelLabelOriginPos.y, LevelLabelOriginPos.z);
					UpgradeLabel.cachedGameObject.SetActive(false);
				}
			} else {
				ThumSprite.cachedGameObject.SetActive(false);
				AttributeSprite.cachedGameObject.SetActive (false);
				TypeSprite.cachedGameObject.SetActive (false);
				LevelLabel.cachedGameObject.SetActive(false);
				UpgradeLabel.cachedGameObject.SetActive(false);
			}
            // This runs for a null creature too, so the background and the button's normal sprite
            // are refreshed either way.
            SingleInstance<GameManager>.Instance.setRarityBox(BgSprite, UserCreature);
			button.normalSprite = BgSprite.spriteName;
		}
	}

	protected override void onInit ()
	{
		base.onInit ();
		BgSprite = GetComponent<UISprite>();
		AddGradeDepth = 20;
		GradeScale = 0.7f;

		LevelLabelOriginPos = LevelLabel.cachedTransform.localPosition;
	}
}
