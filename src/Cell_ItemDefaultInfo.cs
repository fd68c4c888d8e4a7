/*
 * Builds and drives a square NGUI cell that shows one CommonObj, a creature or an item, as a
 * thumbnail over a rarity box. onInit creates the child sprites, star grid, collider, button and
 * count label; after that, assigning UserObj or calling SetMaterialItemUserObj switches the
 * overlays on and off for the object's type and repaints the stars and background. BoxParty,
 * setViewGrade, setViewBg and setItemInfo adjust a cell that is already filled, and OnTooltip
 * reads the same UserObj to show a hover tooltip. IsGradeView, IsActiveCount, IsEnableEquipType
 * and IsCreatureDetailInfo are read at assignment time, so set them before assigning UserObj.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

public class Cell_ItemDefaultInfo : UpdatePopup
{
	/// <summary>
	/// Side length in pixels given to the thumbnail in onInit and again in setCreatureInfo.
	/// </summary>
	static int DefaultThumSize = 94;
	/// <summary>
	/// Used as both the atlas name and the bundle name when BoxParty swaps the background to a
	/// chest sprite.
	/// </summary>
	static string StageBoxAtlas = "UI_StageBox_Atlas";

    protected UISprite ItemThumSprite;
    protected UILabel ItemCountLabel;
    protected UISprite ItemTypeSprite;
	protected UISprite AttributeSprite;
	protected UISprite ItemRarityBgSprite;

	public bool IsEnableEquipType { get; set; }

	protected bool IsDefaultBox { get; set; }

	UIGrid GradeGrid;
	UISprite BgSprite;
	/// <summary>
	/// Set by setItemInfo; OnTooltip returns at once while it is false.
	/// </summary>
	bool IsShowTooltip;
	/// <summary>
	/// Last value passed to setViewGrade; the UserObj setter reapplies it to the star grid on every
	/// non-null assignment.
	/// </summary>
	bool IsGradeView;

	/// <summary>
	/// Reads the UISprite on the cell's own GameObject, which onInit stores, so these sizes are
	/// only available after onInit.
	/// </summary>
	public int CellWidth { get { return BgSprite.width; } }
	public int CellHeight { get { return BgSprite.height; } }

    public bool IsCreatureDetailInfo { get; set; }

    CommonObj _UserObj;
	/// <summary>
	/// Star sprites created on the first non-null UserObj assignment and reused by every later one.
	/// </summary>
	List<UISprite> GradeStars;

	Collider _Collider;
	UIButton _Button;
	public virtual UIButton Button { get { return _Button; } }

    //뒤에 별 깊이 - 레벨업 표시 떄문에
    public int AddGradeDepth { get; set; }
    /// <summary>
    /// Star scale passed to InitRarityGrid; onInit sets 0.7 only while it is still zero, and
    /// changes made after the stars exist have no effect.
    /// </summary>
    public float GradeScale { get; set; }

	public bool IsActiveCount { get; set; }

	public virtual CommonObj UserObj {
		get { return _UserObj; }
		set {
			_UserObj = value;

			// Both corner icons start hidden on every assignment, so only the branches below that
			// want them turn them back on.
			ItemTypeSprite.cachedGameObject.SetActive (false);
			AttributeSprite.cachedGameObject.SetActive (false);
			if (UserObj != null) {
				bool IsPvpItem = false;

				ItemThumSprite.cachedGameObject.SetActive(true);
				// Reapplies the stored grade-view flag; the item default branch and
				// CheckGuildCreatureInfo can override it afterwards.
				setViewGrade(IsGradeView);
				ItemCountLabel.cachedGameObject.SetActive(false);

				switch (UserObj.Type) {
				case CommonObj.ENUM_COMMON_TYPE.CREATURE: {
						Ability TargetCreature = UserObj as Ability;
						AttributeSprite.cachedGameObject.SetActive (IsCreatureDetailInfo);
						ItemTypeSprite.cachedGameObject.SetActive (IsCreatureDetailInfo);
						setCreatureInfo (TargetCreature);					
						// Runs after the IsCreatureDetailInfo lines, so its choice wins: the
						// marked creature number hides the stars and both icons, and any other
						// creature shows them.
						CheckGuildCreatureInfo (TargetCreature);
					} break;

				case CommonObj.ENUM_COMMON_TYPE.ITEM: {
						Item TargetItem = UserObj as Item;

						if (TargetItem.ItemType == Item.ENUM_ITEM_TYPE.CREATURE_SUMMON ||
                            TargetItem.ItemType == Item.ENUM_ITEM_TYPE.CREATURE_SUMMON_TICKET) {
							// Summon items are cast to CreatureSummon, and the cell shows the
							// summoned creature's portrait and type icon instead of an item image.
							CreatureSummon Summon = UserObj as CreatureSummon;
							ItemTypeSprite.cachedGameObject.SetActive(true);
							setCreatureInfo(Summon.TargetCreature);
						} else {
							SingleInstance<GameManager>.Instance.setItemImage(ItemThumSprite, TargetItem, true);
							
							switch (TargetItem.ItemType) {
							case Item.ENUM_ITEM_TYPE.EQUIP: {
									GradeGrid.cachedGameObject.SetActive (true);
									Equip TargetEquip = TargetItem as Equip;
									IsPvpItem = TargetEquip.IsPvpEquip;

									// The type icon shows only when the cell allows it, the equip
									// is limited to one creature type and that type list is
									// non-empty; the enum name of the first type is used as the
									// sprite name.
									if (IsEnableEquipType && TargetEquip.IsCreatureTypeOne && TargetEquip.EquipEnableCreatureType.Count > 0) {
										ItemTypeSprite.cachedGameObject.SetActive (true);
										ItemTypeSprite.spriteName = TargetEquip.EquipEnableCreatureType [0].ToString ();
									}
								} break;

							case Item.ENUM_ITEM_TYPE.MATERIAL_RECIPE: {
									// A recipe is not an Equip itself, so a temporary Equip built
									// from ItemParam supplies the same type restriction that
									// equipment uses.
									Equip RecipeOne = new Equip (TargetItem.ItemParam);

									if (IsEnableEquipType && RecipeOne.IsCreatureTypeOne && RecipeOne.EquipEnableCreatureType.Count > 0) {
										ItemTypeSprite.cachedGameObject.SetActive (true);
										ItemTypeSprite.spriteName = RecipeOne.EquipEnableCreatureType [0].ToString ();
									}
								} break;
							default:
								// Items other than equipment and recipes show no stars.
								GradeGrid.cachedGameObject.SetActive(false);
								break;
							}
						}
					} break;

				}

				// Example: ObjectAmount 3 with IsActiveCount true shows "X3"; an amount of 1 or 0
				// leaves the label hidden.
				if (UserObj.ObjectAmount > 1 && IsActiveCount) {
					ItemCountLabel.cachedGameObject.SetActive (true);
					ItemCountLabel.text = string.Concat (CommonNew.StrBuilder.AppendFormat ("X{0}", UserObj.ObjectAmount));
				}

				// The stars are built only once, so their depth uses ItemThumSprite.depth and
				// AddGradeDepth as they stand at the first assignment; with the thumbnail at depth
				// 10 and AddGradeDepth 0 the stars sit at depth 20.
				if (GradeStars == null) {
					GradeStars = SingleInstance<GameManager>.Instance.InitRarityGrid(GradeGrid, GradeScale);
					for (int i = 0; i < GradeStars.Count; i++) {
						UISprite TargetObj = GradeStars [i];
						TargetObj.depth = ItemThumSprite.depth + 10 + AddGradeDepth;
					}
				}

				// Star i shows when rarity exceeds i: for rarity 3, stars 0 to 2 show and the rest
				// hide, and because the grid has hideInactive set, Reposition closes the gaps.
				for (int i = 0; i < GradeStars.Count; i++) {
					GradeStars[i].cachedGameObject.SetActive(UserObj.ObjectRarity > i);
					SingleInstance<GameManager>.Instance.ChangeStar(GradeStars[i], UserObj.ObjectRarity, UserObj.IsBeyondGrade(i));
				}

				GradeGrid.Reposition ();

			} else {
				// The count label is hidden here only when counting is enabled; otherwise it keeps
				// its earlier state.
				ItemThumSprite.cachedGameObject.SetActive(false);
				GradeGrid.cachedGameObject.SetActive(false);
				if (IsActiveCount == true) {
					ItemCountLabel.cachedGameObject.SetActive(false);
				}
			}

			// Runs for null too, so an empty cell still gets a background, and the button's normal
			// sprite copies that background so the idle look matches the box.
			SingleInstance<GameManager>.Instance.setRarityBox(BgSprite, UserObj);
			Button.normalSprite = BgSprite.spriteName;
		}
	}

    /// <summary>
    /// Creates each child widget, which the other members then rely on. The rarity strip is made
    /// before the star grid because the grid is parented to it.
    /// </summary>
    protected override void onInit()
    {
		base.onInit ();

		IsActiveCount = true;
		IsDefaultBox = false;

        // Keeps a GradeScale set before initialization; only the zero default becomes 0.7.
        if (GradeScale == 0) {
            GradeScale = 0.7f;
        }

        ItemThumSprite = NGUITools.AddSprite(cachedGameObject, null, string.Empty, 0x7fffffff);
        ItemThumSprite.width = Cell_ItemDefaultInfo.DefaultThumSize;
        ItemThumSprite.height = Cell_ItemDefaultInfo.DefaultThumSize;
        ItemThumSprite.depth = 10;

		// The cell's own sprite is the rarity background; CellWidth, CellHeight, BoxParty and
		// setViewBg all act on it.
		BgSprite = cachedGameObject.GetComponent<UISprite>();

		string AtlasName = "UI_CreatureType_Atlas";
		UIAtlas UserAtlas = MonoSingleInstance<AssetBundleManager>.Instance.getBundleObjectForGameObject<UIAtlas>
		(AtlasName, AtlasName);

		ItemRarityBgSprite = NGUITools.AddSprite(cachedGameObject, UserAtlas, string.Empty, 0x7fffffff);
		ItemRarityBgSprite.width = 94;
		ItemRarityBgSprite.height = 38;
		ItemRarityBgSprite.depth = 11;
		// A 94x38 strip centred at y -28, spanning y -47 to -9 across the bottom of the 94 pixel
		// thumbnail and drawn just above it at depth 11, which holds the stars.
		ItemRarityBgSprite.cachedTransform.localPosition = new Vector3(0, -28, 0);
		ItemRarityBgSprite.spriteName = "box_dim";
		ItemRarityBgSprite.type = UIBasicSprite.Type.Sliced;


        ItemTypeSprite = NGUITools.AddSprite(cachedGameObject, UserAtlas, string.Empty, 0x7fffffff);
        ItemTypeSprite.width = 30;
        ItemTypeSprite.height = 30;
        ItemTypeSprite.depth = 16;
        // Type icon in the top-right corner and attribute icon (below) in the top-left, both at
        // depth 16 above the thumbnail and the rarity strip.
        ItemTypeSprite.cachedTransform.localPosition = new Vector3(32, 32, 0);

		AttributeSprite = NGUITools.AddSprite(cachedGameObject, UserAtlas, string.Empty, 0x7fffffff);
		AttributeSprite.width = 30;
		AttributeSprite.height = 30;
		AttributeSprite.depth = 16;
		AttributeSprite.cachedTransform.localPosition = new Vector3(-32, 32, 0);

		// The star grid is a child of the rarity strip, so its -8 offset is measured from the
		// strip's centre.
		GameObject GradeObject = NGUITools.AddChild(ItemRarityBgSprite.cachedGameObject);
		GradeGrid = GradeObject.AddComponent<UIGrid>();


		GradeGrid.cellWidth = 12;
		GradeGrid.cellHeight = 12;
		// Inactive stars take no cell, so Reposition centres only the visible ones.
		GradeGrid.hideInactive = true;
		GradeGrid.pivot = UIWidget.Pivot.Center;
		GradeGrid.cachedTransform.localPosition = new Vector3(0, -8, 0);

        // The collider is resized to the cell's widget so the whole box receives clicks and
        // hovers.
        _Collider = NGUITools.AddMissingComponent<BoxCollider>(cachedGameObject);
		UIWidget TargetWidget = GetComponent<UIWidget> ();

		if (TargetWidget != null)
			TargetWidget.ResizeCollider ();

		_Button = NGUITools.AddMissingComponent<UIButton> (cachedGameObject);		
		// The pressed state darkens the button to about 39 percent grey (100 / 255 per channel).
		_Button.pressed = new Color (100.0f / 255.0f, 100.0f / 255.0f, 100.0f / 255.0f, 1.0f);

        ItemCountLabel = NGUITools.AddChild<UILabel>(cachedGameObject);
        ItemCountLabel.trueTypeFont = Resources.Load<Font>("Font/NotoSans-Regular");
        ItemCountLabel.fontSize = 24;
        ItemCountLabel.effectStyle = UILabel.Effect.Outline;
        ItemCountLabel.effectColor = new Color(0, 0, 0, 176/255.0f);
		// The bottom-right pivot at (40, -40) pins the count text to the thumbnail's lower-right
		// corner and lets it grow left and up.
		ItemCountLabel.pivot = UIWidget.Pivot.BottomRight;
		ItemCountLabel.overflowMethod = UILabel.Overflow.ResizeFreely;
		ItemCountLabel.cachedTransform.localPosition = new Vector3(40, -40, 0);
        ItemCountLabel.depth = 13;

		IsEnableEquipType = false;
		IsCreatureDetailInfo = true;

		// Cells start with input off and stars visible; setItemInfo or ButtonActive turns input
		// on.
		ButtonActive (false);
		setViewGrade (true);
    }
	/// <summary>
	/// Switches the button and its collider together, so a disabled cell neither highlights nor
	/// receives clicks or hovers.
	/// </summary>
	public void ButtonActive(bool data)
	{
		_Button.enabled = data;
		_Collider.enabled = data;
	}
	/// <summary>
	/// Shows a chest instead of the object: the background switches to the stage box atlas, with
	/// chest2 for GOOD boxes and chest1 for anything else, and every overlay hides. With UserObj
	/// null the atlas swap is skipped but the overlays still hide.
	/// </summary>
	public void BoxParty()
	{
		if (UserObj != null) {
			BgSprite.atlas = MonoSingleInstance<AssetBundleManager>.Instance.getBundleObjectForGameObject<UIAtlas>
			(StageBoxAtlas, StageBoxAtlas);

			switch (UserObj.BoxType) {
			case CommonObj.ENUM_BOX_TYPE.GOOD: {
					BgSprite.spriteName = "chest2";
				} break;
			default: {
					BgSprite.spriteName = "chest1";
				} break;
			}

		}

		ItemThumSprite.cachedGameObject.SetActive(false);
		GradeGrid.cachedGameObject.SetActive(false);
		ItemCountLabel.cachedGameObject.SetActive(false);
		AttributeSprite.cachedGameObject.SetActive (false);
		ItemTypeSprite.cachedGameObject.SetActive (false);
	}

	/// <summary>
	/// Drops any earlier click handlers before switching input, so with data true the cell responds
	/// with hover tooltips rather than old click callbacks.
	/// </summary>
	public void setItemInfo(bool data)
	{
		Button.onClick.Clear () ;
		ButtonActive(data);
		IsShowTooltip = data;
	}

	//호버로 아이템 정보 보여줌 - UI 전체적용
	void OnTooltip(bool show)
	{
		// NGUI's UICamera sends OnTooltip with true on hover and false when the hover ends;
		// creatures and non-equip items use the shared info tooltip anchored to the background,
		// while equipment uses its own popup.
		if (IsShowTooltip == false)	return;
		if (UserObj == null) return;

		switch (UserObj.Type) {
		case CommonObj.ENUM_COMMON_TYPE.CREATURE: {
				Ability TargetCreature = UserObj as Ability;
				if (TargetCreature == null) return;

				Popup_InfoTooltip TempPopup = Tooltip<Popup_InfoTooltip>.Show(show, BgSprite);

				if (TempPopup != null) {
					// Produces the creature's name followed by the localized Hero string in
					// parentheses.
					StringBuilder OutString = CommonNew.StrBuilder;
					OutString.Append(TargetCreature.mInfo.CharName);
					OutString.AppendFormat("({0})", SingleInstance<StringManager>.Instance.getString("Hero"));
					TempPopup.setToolTip(OutString.ToString());
				}

			} break;
		case CommonObj.ENUM_COMMON_TYPE.ITEM: {
				Item TargetItem = UserObj as Item;
				if (TargetItem == null) return;

				switch (TargetItem.ItemType) {
				case Item.ENUM_ITEM_TYPE.EQUIP: {
						Equip TargetEquip = TargetItem as Equip;
						if (TargetEquip == null) return;

						UICamera.IsShowTooltip = show;
						if (TargetItem != null && show == true) {
							Vector3 PopupPosition = UICamera.mainCamera.transform.InverseTransformPoint(cachedTransform.position);
							// Places the popup to the right of the cell: for a 94 pixel
							// background, x moves by 94 / 2 + 10 = 57 in camera space.
							PopupPosition.x += BgSprite.width / 2 + 10;

							Popup_EquipToolTip ItemToolTip = PopupInstance<Popup_EquipToolTip>.Show();

							ItemToolTip.TargetEquip = TargetEquip;
							ItemToolTip.PopupPos = PopupPosition;

						} else {
							// Closes the equip popup when the hover ends.
							PopupInstance<Popup_EquipToolTip>.Hide();
						}
					} break;
				default: {
						Popup_InfoTooltip TempPopup = Tooltip<Popup_InfoTooltip>.Show(show, BgSprite);

						if (TempPopup != null) {
							StringBuilder OutString = CommonNew.StrBuilder;
							OutString.Append(TargetItem.ItemName);
							// The amount is appended through the localized ItemCountValue format
							// only when it is above 1, and materials also get the localized
							// MATERIAL tag in parentheses.
							if (TargetItem.ItemAmount > 1) {
								OutString.Append(' ');
								OutString.AppendFormat(SingleInstance<StringManager>.Instance.getString("ItemCountValue"), TargetItem.ItemAmount);
							}

							if (TargetItem.ItemType == Item.ENUM_ITEM_TYPE.MATERIAL) {
								OutString.AppendFormat("({0})", SingleInstance<StringManager>.Instance.getString("MATERIAL"));
							}
							TempPopup.setToolTip(OutString.ToString());
						}
					} break;
				}

				break;
			}
		}
	}

	/// <summary>
	/// Stores the flag even when there is no object, so the next UserObj assignment applies it.
	/// </summary>
	public void setViewGrade(bool data)
	{
		IsGradeView = data;
		if (UserObj != null) {
			GradeGrid.cachedGameObject.SetActive (data);
		}
	}

	public void setViewBg(bool data)
	{
		BgSprite.enabled = data;
	}

	/// <summary>
	/// Sets the portrait and the sprite names of the two corner icons; whether those icons are
	/// visible is left to the caller.
	/// </summary>
	void setCreatureInfo(Ability creature)
	{
		SingleInstance<GameManager>.Instance.setThumImage(ItemThumSprite, creature, false);
		// Forces a 94x94 size after setThumImage, whatever size that call leaves.
		ItemThumSprite.width = Cell_ItemDefaultInfo.DefaultThumSize;
		ItemThumSprite.height = Cell_ItemDefaultInfo.DefaultThumSize;
		
		AttributeSprite.spriteName = Ability.getAttributeSpriteName (creature);
		ItemTypeSprite.spriteName = Ability.getTypeSpriteName (creature);
	}

	void CheckGuildCreatureInfo(Ability creature)
	{
		// The setViewGrade calls here overwrite IsGradeView, so the stored flag follows the last
		// creature shown.
		if (creature.mInfo.CharNo == 100000) { //길드 크리쳐 번호
			setViewGrade (false);
			AttributeSprite.cachedGameObject.SetActive (false);
			ItemTypeSprite.cachedGameObject.SetActive (false);
		} else {
			setViewGrade (true);
			AttributeSprite.cachedGameObject.SetActive (true);
			ItemTypeSprite.cachedGameObject.SetActive (true);
		}
	}

    /// <summary>
    /// Handles types the same way as the UserObj setter but skips setViewGrade, the count label and
    /// the star update, so the count label stays hidden and the stars keep whatever state an
    /// earlier assignment left.
    /// </summary>
    public void SetMaterialItemUserObj(CommonObj value)
    {
        _UserObj = value;

        ItemTypeSprite.cachedGameObject.SetActive(false);
        AttributeSprite.cachedGameObject.SetActive(false);
        if (UserObj != null)
        {
            bool IsPvpItem = false;

            ItemThumSprite.cachedGameObject.SetActive(true);
            ItemCountLabel.cachedGameObject.SetActive(false);

            switch (UserObj.Type)
            {
                case CommonObj.ENUM_COMMON_TYPE.CREATURE:
                    {
                        Ability TargetCreature = UserObj as Ability;
                        AttributeSprite.cachedGameObject.SetActive(IsCreatureDetailInfo);
                        ItemTypeSprite.cachedGameObject.SetActive(IsCreatureDetailInfo);
						setCreatureInfo(TargetCreature);
						CheckGuildCreatureInfo (TargetCreature);
                    }
                    break;

                case CommonObj.ENUM_COMMON_TYPE.ITEM:
                    {
                        Item TargetItem = UserObj as Item;

                        if (TargetItem.ItemType == Item.ENUM_ITEM_TYPE.CREATURE_SUMMON ||
                            TargetItem.ItemType == Item.ENUM_ITEM_TYPE.CREATURE_SUMMON_TICKET)
                        {
                            CreatureSummon Summon = UserObj as CreatureSummon;
                            ItemTypeSprite.cachedGameObject.SetActive(true);
							setCreatureInfo(Summon.TargetCreature);
                        }
                        else
                        {
							SingleInstance<GameManager>.Instance.setItemImage(ItemThumSprite, TargetItem, true);
                            switch (TargetItem.ItemType)
                            {
                                case Item.ENUM_ITEM_TYPE.EQUIP:
                                    {
                                        Equip TargetEquip = TargetItem as Equip;
                                        IsPvpItem = TargetEquip.IsPvpEquip;

                                        if (IsEnableEquipType && TargetEquip.IsCreatureTypeOne && TargetEquip.EquipEnableCreatureType.Count > 0)
                                        {
                                            ItemTypeSprite.cachedGameObject.SetActive(true);
                                            ItemTypeSprite.spriteName = TargetEquip.EquipEnableCreatureType[0].ToString();
                                        }
                                    }
                                    break;

                                case Item.ENUM_ITEM_TYPE.MATERIAL_RECIPE:
                                    {
                                        Equip RecipeOne = new Equip(TargetItem.ItemParam);

                                        if (IsEnableEquipType && RecipeOne.IsCreatureTypeOne && RecipeOne.EquipEnableCreatureType.Count > 0)
                                        {
                                            ItemTypeSprite.cachedGameObject.SetActive(true);
                                            ItemTypeSprite.spriteName = RecipeOne.EquipEnableCreatureType[0].ToString();
                                        }
                                    }
                                    break;
                                default:
                                    GradeGrid.cachedGameObject.SetActive(false);
                                    break;
                            }
                        }
                    }
                    break;

            }

            GradeGrid.Reposition();
        }
        else
        {
            ItemThumSprite.cachedGameObject.SetActive(false);
            GradeGrid.cachedGameObject.SetActive(false);
            if (IsActiveCount == true)
            {
                ItemCountLabel.cachedGameObject.SetActive(false);
            }
        }

        // As in the setter, the background and the button's normal sprite are refreshed even for
        // null.
        SingleInstance<GameManager>.Instance.setRarityBox(BgSprite, UserObj);
        Button.normalSprite = BgSprite.spriteName;
    }
}
