/*
 * Rarity cell that shows the creature's level and name and centers the level label and star grid
 * together as one row.
 */
using UnityEngine;
using System.Text;

public class CreatureInfo : Cell_CreatureRarity
{
    public UILabel CreatureLevelLabel;
    public UILabel CreatureNameLabel;

    public override Ability UserCreature
    {
        get
        {
            return base.UserCreature;
        }
        set
        {
            base.UserCreature = value;

            if (base.UserCreature != null)
            {
                if (CreatureLevelLabel != null)
                {
                    GameManager.Instance.setCreatureLevelLabel(CreatureLevelLabel, UserCreature);
                }

                if (CreatureNameLabel != null)
                {
                    StringBuilder sb = CommonNew.StrBuilder;
                    CreatureNameLabel.text = UserCreature.mInfo.CharName;
                }

                // Row width is label width + cellWidth × rarity + 10 gap + half the star-to-cell
                // width difference, and the row starts at minus half of it. E.g. label 40,
                // cellWidth 20, rarity 3, star width 20: width 110, start -55, label centered at
                // -35, grid starts at -5 and is centered at 25.
                float startX = 0;

                // Needs a non-null CreatureLevelLabel and at least one built star, which the base
                // setter creates.
                startX += CreatureLevelLabel.width;
                startX += GradeGrid.cellWidth * UserCreature.CharRarity;
                startX += 10;
                startX += (GradeStars[0].width - GradeGrid.cellWidth) / 2;

                startX = -startX / 2;
                CreatureLevelLabel.cachedTransform.localPosition = new Vector3(startX + CreatureLevelLabel.width / 2
                    , CreatureLevelLabel.cachedTransform.localPosition.y, 0);
                startX += CreatureLevelLabel.width + 10;

                GradeGrid.cachedTransform.localPosition = new Vector3(startX + GradeGrid.cellWidth * UserCreature.CharRarity/2f
                    , GradeGrid.cachedTransform.localPosition.y, 0);
            }
        }
    }

    protected override void onInit()
    {
        base.onInit();

        // GradeScale is forced to 1 after the base init, replacing any value set earlier.
        GradeScale = 1f;
    }
}
