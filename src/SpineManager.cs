/*
 * Builds Spine character objects from Resources prefabs and points their SkeletonAnimation at
 * skeleton data assets loaded from asset bundles. Bundle names come from a character number plus a
 * skin or rarity grade, and fall back to the character's base bundle when that variant has no
 * skeleton asset. Skeleton data is kept in two dictionaries keyed by name: a static one shared by
 * all instances and a per-instance one. UpdateSpinePermanent takes keys out of the per-instance
 * one or copies them back from the shared one.
 */
using System.Collections.Generic;

using UnityEngine;

using Spine.Unity;

using Spine;

public class SpineManager : SingleInstance<SpineManager>
{
    /// <summary>
    /// Keys listed here are removed from the shared dictionary on Destroy. A key taken out by
    /// UpdateSpinePermanent is therefore kept.
    /// </summary>
    private Dictionary<string, Spine.SkeletonData> m_SpineData;

    public SpineManager()
    {
        m_SpineData = new Dictionary<string, Spine.SkeletonData>();
    }

    /// <summary>
    /// Static, so its entries outlive any single instance.
    /// </summary>
    private static Dictionary<string, SkeletonData> m_AllSpineData = new Dictionary<string, SkeletonData>();


    /// <summary>
    /// Purges this instance's keys from the shared dictionary before clearing its own.
    /// </summary>
    public override void Destroy()
    {
        base.Destroy();

        foreach (var it in m_SpineData)
        {
            m_AllSpineData.Remove(it.Key);
        }
        m_SpineData.Clear();
    }


    /// <summary>
    /// 번들에 있는 데이터로 캐릭터 스파인 오브젝트를 생성한다
    /// </summary>
    /// <param name="chaNo"></param>
    /// <param name="userRarity"></param>
    /// <returns></returns>
    public GameObject CreateCharacterSpine(int chaNo, int userRarity = 0)
    {
        string prefabPath = "SpineAni/ChaSkeletonAnimation";
        GameObject gameObject = Object.Instantiate(Resources.Load(prefabPath), new Vector3(0, 0, 0), Quaternion.identity) as GameObject;

        Ability chaAbility = new Ability(chaNo);
        chaAbility.mInfo.CharNo = chaNo;
        chaAbility.CharUserRarity = userRarity;
        ChangeCharacterSpine(ref gameObject, chaAbility);

        string soundPrefabPath = "Prefabs/CreatureInfo/CreatureSound";
        GameObject gameSoundPrefab = Object.Instantiate(Resources.Load(soundPrefabPath), new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
        // The sound object becomes a child, so it moves and is destroyed with the character.
        gameSoundPrefab.transform.parent = gameObject.transform;

        return gameObject;
    }

    /// <summary>
    /// Uses the caller's Ability as is, including its rarity.
    /// </summary>
    public GameObject CreateCharacterSpine(Ability chaAbility)
    {
        string prefabPath = "SpineAni/ChaSkeletonAnimation";
        GameObject gameObject = Object.Instantiate(Resources.Load(prefabPath), new Vector3(0, 0, 0), Quaternion.identity) as GameObject;

        ChangeCharacterSpine(ref gameObject, chaAbility);

        string soundPrefabPath = "Prefabs/CreatureInfo/CreatureSound";
        GameObject gameSoundPrefab = Object.Instantiate(Resources.Load(soundPrefabPath), new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
        gameSoundPrefab.transform.parent = gameObject.transform;

        return gameObject;
    }


    public GameObject CreateSkeletonBody()
    {
        string prefabPath = "SpineAni/SkeletonBody";
        GameObject gameObject = Object.Instantiate(Resources.Load(prefabPath), new Vector3(0, 0, 0), Quaternion.identity) as GameObject;

        return gameObject;
    }

    /// <summary>
    /// A nonzero skin overrides rarity. For example, chaNo 101, skin 0 and rarity 3 give
    /// "CharacterData_101_Grade_3"; if that bundle has no "ChaSkeletonData", the result is
    /// "CharacterData_101". The fallback name itself is not checked.
    /// </summary>
    string userRaritySpinePath(int chaNo, int skinNo, int userRarity)
    {
        string bundlePath = string.Empty;
        if (skinNo != 0)
        {
            bundlePath = CommonNew.StrBuilder2.AppendFormat("CharacterData_{0}_Skin_{1}", chaNo, skinNo).ToString();
        }
        else
        {
            bundlePath = CommonNew.StrBuilder2.AppendFormat("CharacterData_{0}_Grade_{1}", chaNo, userRarity).ToString();
        }

        if (MonoSingleInstance<AssetBundleManager>.Instance.getBundleObject<SkeletonDataAsset>(bundlePath, "ChaSkeletonData") == null)
        {
            bundlePath = CommonNew.StrBuilder2.AppendFormat("CharacterData_{0}", chaNo).ToString();
        }
        return bundlePath;
    }

    /// <summary>
    /// Same pattern as userRaritySpinePath, but it checks "EffectSkeletonData" and uses
    /// throw-effect bundle names.
    /// </summary>
    string userRarityThrowSpinePath(int chaNo, int skinNo, int userRarity)
    {
        string bundlePath = string.Empty;
        if (skinNo != 0)
        {
            bundlePath = CommonNew.StrBuilder2.AppendFormat("ThrowEffect_{0}_Skin_{1}", chaNo, skinNo).ToString();
        }
        else
        {
            bundlePath = CommonNew.StrBuilder2.AppendFormat("ThrowEffect_{0}_Grade_{1}", chaNo, userRarity).ToString();
        }

        if (MonoSingleInstance<AssetBundleManager>.Instance.getBundleObject<SkeletonDataAsset>(bundlePath, "EffectSkeletonData") == null)
        {
            bundlePath = CommonNew.StrBuilder2.AppendFormat("ThrowEffect_{0}", chaNo).ToString();
        }
        return bundlePath;
    }

    /// <summary>
    /// The Ability overloads always pass skin 0, so they resolve only grade or base bundles. The
    /// int overloads take a skin number.
    /// </summary>
    public string getSpinePath(Ability ability)
    {
        int skinNo = 0;
        return userRaritySpinePath(ability.mInfo.CharNo, skinNo, ability.CharUserRarity);
    }

    public string getSpinePath(int chaNo, int chaSkinNo = 0, int userRarity = 0)
    {
        return userRaritySpinePath(chaNo, chaSkinNo, userRarity);
    }

    public string getThrowSpinePath(Ability ability)
    {
        int skinNo = 0;
        return userRarityThrowSpinePath(ability.mInfo.CharNo, skinNo, ability.CharUserRarity);
    }

    public string getThrowSpinePath(int chaNo, int chaSkinNo = 0, int userRarity = 0)
    {
        return userRarityThrowSpinePath(chaNo, chaSkinNo, userRarity);
    }

    void ChangeCharacterSpine(ref GameObject gameObject, Ability ability)
    {
        SkeletonAnimation skeletonAni = gameObject.GetComponent<SkeletonAnimation>();
        ChangeCharacterSpine(skeletonAni, ability);
    }

    /// <summary>
    /// Assigns the asset even when the lookup returned null, then calls Reset so the animation
    /// rebuilds from the new asset.
    /// </summary>
    public void ChangeCharacterSpine(SkeletonAnimation skeletonAni, Ability ability)
    {
        string pathSpineData = getSpinePath(ability);
        string skeletonPath = "ChaSkeletonData";
        string atlasPath = "ChaAtlas";
        string jsonPath = CommonNew.StrBuilder.AppendFormat("{0}.skel", ability.mInfo.CharNo).ToString();

        SkeletonDataAsset dataAsset = MonoSingleInstance<AssetBundleManager>.Instance.getBundleObject<SkeletonDataAsset>(pathSpineData, skeletonPath);
        skeletonAni.skeletonDataAsset = dataAsset;
        ChangeSpineData(pathSpineData, dataAsset);
        skeletonAni.Reset();
    }

    /// <summary>
    /// Leaves the animation untouched when the asset is missing, whereas ChangeThrowEffectSpine
    /// assigns and resets unconditionally.
    /// </summary>
    public void ChangeEffectSpine(SkeletonAnimation skeletonAni, string pathSpineData, string jsonPath, string skeletonPath = "EffectSkeletonData", string atlasPath = "EffectAtlas")
    {
        SkeletonDataAsset dataAsset = MonoSingleInstance<AssetBundleManager>.Instance.getBundleObject<SkeletonDataAsset>(pathSpineData, skeletonPath);

        if (dataAsset != null)
        {
            skeletonAni.skeletonDataAsset = dataAsset;
            ChangeSpineData(pathSpineData, dataAsset);
            skeletonAni.Reset();
        }
    }

    public void ChangeThrowEffectSpine(SkeletonAnimation skeletonAni, string pathSpineData, string jsonPath, string skeletonPath = "EffectSkeletonData", string atlasPath = "EffectAtlas")
    {
        SkeletonDataAsset dataAsset = MonoSingleInstance<AssetBundleManager>.Instance.getBundleObject<SkeletonDataAsset>(pathSpineData, skeletonPath);

        skeletonAni.skeletonDataAsset = dataAsset;
        ChangeSpineData(pathSpineData, dataAsset);
        skeletonAni.Reset();
    }

    /// <summary>
    /// Uses the bundle name as the data key as well.
    /// </summary>
    public void ChangeSpine(SkeletonAnimation spine, string BundleName, string dataAssetName, string initAction = null)
    {
        ChangeSpine(spine, BundleName, BundleName, dataAssetName, initAction);
    }

    /// <summary>
    /// A null spine is ignored. Reset runs even when the asset was not found, and it uses
    /// initAction only when that is non-empty.
    /// </summary>
    public void ChangeSpine(SkeletonAnimation spine, string Key, string BundleName, string dataAssetName, string initAction)
    {
        if (spine != null)
        {
            SkeletonDataAsset dataAsset = MonoSingleInstance<AssetBundleManager>.Instance.getBundleObject<SkeletonDataAsset>(BundleName, dataAssetName);
            if (dataAsset != null)
            {
                spine.skeletonDataAsset = dataAsset;
                ChangeSpineData(Key, dataAsset);
            }
            if (!string.IsNullOrEmpty(initAction))
            {
                spine.Reset(initAction);
            }
            else
            {
                spine.Reset();
            }
        }
    }

    void ChangeSpineData(string key, SkeletonDataAsset dataAsset)
    {
        Spine.SkeletonData value;
    }

    /// <summary>
    /// Marking a key permanent drops it from this instance's set, so Destroy will not purge it from
    /// the shared dictionary. Otherwise the key is re-added only if the shared dictionary has it
    /// and it is not already here, since Dictionary.Add throws on a duplicate key.
    /// </summary>
    public void UpdateSpinePermanent(string key, bool IsPermanent)
    {
        if (IsPermanent)
        {
            m_SpineData.Remove(key);
        }
        else if (m_AllSpineData.ContainsKey(key) && !m_SpineData.ContainsKey(key))
        {
            m_SpineData.Add(key, m_AllSpineData[key]);
        }
    }

    /// <summary>
    /// Looks up the skeleton asset and, if it is found, registers it under the bundle name.
    /// </summary>
    public void SaveSpineData(string BundleName, string dataAssetName, string atlasName = null, string jsonName = null)
    {
        float startTime = Time.realtimeSinceStartup;

        SkeletonDataAsset dataAsset = MonoSingleInstance<AssetBundleManager>.Instance.getBundleObject<SkeletonDataAsset>(BundleName, dataAssetName);
        if (dataAsset != null)
        {
            ChangeSpineData(BundleName, dataAsset);
        }
    }
}
