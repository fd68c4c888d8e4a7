/*
 * Plays a character cut-in sequence. Each creature's slot is taken by its list index from the
 * alliance or enemy array; the slot gets its atlas, is placed above the screen and slides down
 * into a staggered row. Earlier slides restart that slot's particle. The last slide's callback
 * also restarts its particle, then slides every slot on that side left and deactivates each one
 * when its move ends. Start hides all sprites first.
 */
using UnityEngine;

public class CutInScript : MonoBehaviour {
    public EyeCutIn[] eyeCutAliance;
    public EyeCutIn[] eyeCutEnemy;

    /// <summary>
    /// Cached in setEyeCutinEffect; the move-out methods reuse it, so they depend on that call
    /// having run first.
    /// </summary>
    Vector2 screenSize;
    
    /// <summary>
    /// Zeroes alpha on every slot of both arrays, so nothing shows until setEyeCutinEffect reveals
    /// it.
    /// </summary>
    private void InitData()
    {
        for (int i = 0; i < eyeCutAliance.Length; i++)
        {
            eyeCutAliance[i].targetSprite.alpha = 0;
        }

        for (int i = 0; i < eyeCutEnemy.Length; i++)
        {
            eyeCutEnemy[i].targetSprite.alpha = 0;
        }
    }

    private void Start()
    {
        InitData();
    }

    float startDelayTimeRate = 1f;
    /// <summary>
    /// Duration in seconds of each slide-in move.
    /// </summary>
    float eyeSpeedTime = 0.21f;

    float basicEyeTime = 0.4f;
    
    /// <summary>
    /// The creature at index i uses slot i of its own side's array, so each array must be at least
    /// as long as the creature list; slots are not counted per side.
    /// </summary>
    public void setEyeCutinEffect(CreatureBasic[] creatureList)
    {
        string spriteName = "cutin";
        string bundleName = "CutIn_{0}_Atlas";
        screenSize = SingleInstance<PopupManager>.Instance.ScreenSize;
        float gapX = 170;
        for(int i = 0; i < creatureList.Length; i++)
        {
            bool isAliance = false;
            CreatureBasic creatureInfo = creatureList[i];
            UISprite target = null;
            EyeCutIn eyeScale = null;

            if (creatureList[i].isOriginAliance())
            {
                isAliance = true;

                target = eyeCutAliance[i].targetSprite;
                eyeScale = eyeCutAliance[i];
            }
            else
            {
                target = eyeCutEnemy[i].targetSprite;
                eyeScale = eyeCutEnemy[i];
            }
            target.alpha = 1.0f;            
            // For CharNo 5 the result is CutIn_5_Atlas, which is passed as both of the first two
            // arguments.
            string atlasName = CommonNew.StrBuilder.AppendFormat(bundleName, creatureInfo.ability.mInfo.CharNo).ToString();
            target.atlas = MonoSingleInstance<AssetBundleManager>.Instance.getBundleObjectForGameObject<UIAtlas>(atlasName, atlasName, true, false);

            target.spriteName = spriteName;

            // CharNo 3 uses a sprite named like its atlas instead of cutin.
            if(creatureInfo.ability.mInfo.CharNo == 3)
            {
                target.spriteName = "CutIn_3_Atlas";
            }
			target.width = 196;
            target.height = 480;
			// Starts horizontally centered and one sprite height above the top edge, for example y
			// = screenSize.y + 480.
			target.cachedTransform.localPosition = new Vector3(screenSize.x * 0.5f, screenSize.y + target.height, 0);

            // The target x steps left by gapX per index: with a screen width of 1280, i=0 lands at
            // 540, i=1 at 370 and i=2 at 200.
            float currPosX = screenSize.x*0.5f - 100;
            currPosX -= gapX * i;
            ActionFinishDelegate callBackFunc = null;
            // Only the final slide starts the move-out of the whole side; earlier slides just play
            // their particle.
            if (i == creatureList.Length-1)
            {
                if (creatureList[i].isOriginAliance())
                {
                    callBackFunc = MoveInFinishAliance;
                }
                else
                {                                                                      
                    callBackFunc = MoveInFinishEnemy;
                }
               
            }
            else
            {
                if (creatureList[i].isOriginAliance())
                {
                    callBackFunc = MoveInAlianceParticleEffect;
                }
                else
                {
                    callBackFunc = MoveInEnemyParticleEffect;
                }
            }

            // The start delay grows by 0.12 s per index, so the slots arrive one after another.
            eyeScale.targetAction.ActionMove(ActionKind.move, ActionType.actionTo, ActionEaseType.easeOut, eyeScale, new Vector3(currPosX, 0, 0), i * 0.12f, eyeSpeedTime, callBackFunc, false, true, 1f);
        }                        
    }


    /// <summary>
    /// Recovers the slot number from the object name, for example EyeCutIn2 gives 2; int.Parse
    /// throws if the remainder is not an integer.
    /// </summary>
    void MoveInAlianceParticleEffect(GameObject targetObj)
    {
        string targetStr = targetObj.name;
        if (string.IsNullOrEmpty(targetStr) == false)
        {
            targetStr = targetStr.Replace("EyeCutIn", string.Empty);
            int targetNo = int.Parse(targetStr);
            ParticleEffectInfo(targetNo, true);
        }
    }

    void MoveInEnemyParticleEffect(GameObject targetObj)
    {
        string targetStr = targetObj.name;
        if(string.IsNullOrEmpty(targetStr) == false)
        {
            targetStr = targetStr.Replace("EyeCutIn", string.Empty);
            int targetNo = int.Parse(targetStr);
            ParticleEffectInfo(targetNo, false);
        }
    }

    void ParticleEffectInfo(int targetNo, bool isAliace)
    {
        ParticleControl particle = null;
        if (isAliace)
        {
            // Numbers in the names are 1-based, so one is subtracted to get the array index.
            particle = eyeCutAliance[targetNo - 1].targetParticle;
        }
        else
        {
            particle = eyeCutEnemy[targetNo - 1].targetParticle;
        }
        // Deactivating and then reactivating restarts the particle from its beginning.
        particle.cachedGameObject.SetActive(false);
		particle.cachedGameObject.SetActive (true);
			
        particle.SetSortingOrder(100, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
		particle.SetColor (true, Color.white);
    }

    void MoveInFinishAliance(GameObject targetObj)
    { 
        MoveInAlianceParticleEffect(targetObj);

        // Moves every alliance slot, used or not, half a screen left from where it is now; the
        // delay shrinks by 0.1 s per index, for example 2 s for slot 0 and 1.9 s for slot 1.
        for (int i = 0; i < eyeCutAliance.Length; i++)
        {
            UISprite target = eyeCutAliance[i].targetSprite;
            Vector3 targetPos = target.cachedTransform.localPosition;
            targetPos.x -= screenSize.x*0.5f;
            
            ActionFinishDelegate callBackFunc = MoveOutFinish;
            eyeCutAliance[i].targetAction.ActionMove(ActionKind.move, ActionType.actionTo, ActionEaseType.easeIn, eyeCutAliance[i], targetPos, 2 - i * 0.1f, 0.3f, callBackFunc, false, true, 1f);
        }
    }

    void MoveInFinishEnemy(GameObject targetObj)
    {
        MoveInEnemyParticleEffect(targetObj);

        // Same move-out as the alliance side, applied to every enemy slot.
        for (int i = 0; i < eyeCutEnemy.Length; i++)
        { 
            UISprite target = eyeCutEnemy[i].targetSprite;
            Vector3 targetPos = target.cachedTransform.localPosition;
            targetPos.x -= screenSize.x * 0.5f;
            
            ActionFinishDelegate callBackFunc = MoveOutFinish;
            eyeCutEnemy[i].targetAction.ActionMove(ActionKind.move, ActionType.actionTo, ActionEaseType.easeIn, eyeCutEnemy[i], targetPos, 2 - i * 0.1f, 0.3f, callBackFunc, false, true, 1f);
        }
    }

    /// <summary>
    /// Deactivates the object whose move-out has just finished.
    /// </summary>
    void MoveOutFinish(GameObject targetObj) 
    {
        targetObj.SetActive(false);
    }
}
