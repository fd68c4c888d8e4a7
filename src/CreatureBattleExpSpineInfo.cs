/*
 * Rarity cell that also shows a level label and a Spine animation of the creature. The Spine
 * object is created on the first non-null assignment and reused afterwards by swapping its
 * character; setLevel writes an explicit level into the label instead of the creature's own.
 */
using UnityEngine;

public class CreatureBattleExpSpineInfo : Cell_CreatureRarity
{
    public UILabel CreatureLevelLabel;
    GameObject CreatureSpineObj = null;
    public SkeletonAnimation Spine;

    public override Ability UserCreature
    {
        get
        {
            return base.UserCreature;
        }
        set
        {
            // Reassigning the same creature refreshes the level label but skips all Spine work.
            bool isSpineChange = true;
            if (base.UserCreature == value)
            {
                isSpineChange = false;
            }
            base.UserCreature = value;

            // A null creature leaves the label and the Spine object as they were.
            if (base.UserCreature != null)
            {
                GameManager.Instance.setCreatureLevelLabel(CreatureLevelLabel, UserCreature);

                if (isSpineChange == true)
                {
                    if (CreatureSpineObj == null)
                    {
                        // The spine is parented under this cell and scaled to 90% in x and y, only
                        // when it is first created.
                        CreatureSpineObj = PopupManager.Instance.addSpine(UserCreature, this.cachedGameObject);
                        Transform trans = CreatureSpineObj.transform;
                        Spine = CreatureSpineObj.GetComponent<SkeletonAnimation>();
                        trans.localScale = new Vector3(0.9f, 0.9f, 1f);
                    }
                    else
                    {
                        SpineManager.Instance.ChangeCharacterSpine(Spine, this.UserCreature);
                    }
                }

            }
        }
    }

    /// <summary>
    /// 크리쳐셀의 레벨을 설정하는 함수
    /// 스파인셀 레벨 수치를 설정하기 위해 만들었다.
    /// </summary>
    /// <param name="level"></param>
    /// <param name="isLimitBreak"></param>
    public void setLevel(int level, bool isLimitBreak = false)
    {
        if (CreatureLevelLabel != null)
        {
            GameManager.Instance.setCreatureLevelLabel(CreatureLevelLabel, level, isLimitBreak);
        }
    }
}
