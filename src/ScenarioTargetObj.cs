/*
 * Keeps a static registry from string keys to live objects, so scenario code can find a target by
 * key and index and draw a pulsing highlight ring on it. Awake adds the object under each of its
 * keys and OnDestroy removes it. A lookup returns null when the key is unknown or the index is too
 * large.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 시나리오 타깃용 GameObject
/// </summary>
public class ScenarioTargetObj : Common_Cached 
{
	// 목록용 Dic Target List
	static Dictionary<string, List<ScenarioTargetObj> > ScenarioTargetList= new Dictionary<string, List<ScenarioTargetObj> >();

	// Key 설정
	public string[] ScenarioKeys;
	// 터치 하는 버튼에 대한 Sprite
	UISprite FocusTargetSprite;
	// 포커스 ON/OFF
	bool IsFocusOn;

	// 초기화
	void Awake()
	{
		IsFocusOn = false;
		// ScenarioKeys must already be set here. A key listed twice puts the same object in its
		// list twice.
		for (int i = 0; i < ScenarioKeys.Length; i++)
		{
			if(ScenarioTargetList.ContainsKey(ScenarioKeys[i]) == false) 
			{
				ScenarioTargetList.Add(ScenarioKeys[i], new List<ScenarioTargetObj>());
			}
		    ScenarioTargetList[ScenarioKeys[i]].Add(this);
		}
	}

	void OnDestroy()
	{
		for (int i = 0; i < ScenarioKeys.Length; i++)
		{
		    // Works only for keys that Awake registered. Emptied lists stay in the dictionary.
		    ScenarioTargetList[ScenarioKeys[i]].Remove(this);
		}		
	}
    public static ScenarioTargetObj ScenarioObj(string key, int index = 0)
    {
		// Index follows registration order, so index 0 is the earliest object still alive under
		// that key.
		if (ScenarioTargetList.ContainsKey(key) && ScenarioTargetList[key].Count > index)
		{
			return ScenarioTargetList[key][index];
		}
		return null;
    }

    public void Focus(bool data = true)
    {
		if (data)
		{
			// Removes any earlier ring, so each object shows at most one.
			if (FocusTargetSprite != null) 
			{
				Destroy (FocusTargetSprite.cachedGameObject);
			}			
			// 하이라이트 Sprite 붙이기
			string GUIBundleName = "UI_Todo_Atlas";
			UIAtlas atlas = MonoSingleInstance<AssetBundleManager>.Instance.getBundleObjectForGameObject<UIAtlas> (GUIBundleName, GUIBundleName, true, false);
			FocusTargetSprite = NGUITools.AddSprite(cachedGameObject, atlas, "guide_circle", int.MaxValue);
			UIWidget Widget = cachedTransform.GetComponent<UIWidget> ();
			if (Widget != null) 
			{
				FocusTargetSprite.depth = Widget.depth + 1;
				// The ring is a square, 10 units larger than the widget on each side. A 100x60
				// widget gets a 120x120 ring.
				int MaxSize = Mathf.Max (Widget.width+20, Widget.height+20);
				FocusTargetSprite.width =  MaxSize;
				FocusTargetSprite.height = MaxSize;
			}
			FocusTargetSprite.cachedGameObject.SetActive(data);
			// 하이라이트 애니메이션 넣기
			iTween.Stop(FocusTargetSprite.cachedGameObject);
			Hashtable Table1 = new Hashtable();			
			Table1.Add("islocal", true);
			Table1.Add("scale", 1.5f * Vector3.one);
			Table1.Add("time", 1f);
			Table1.Add("easetype", iTween.EaseType.easeOutQuart);
			Table1.Add("looptype", iTween.LoopType.loop);
			// Grows the ring to 1.5 times its scale every second, on a loop, while the tween below
			// fades its alpha from 1 to 0 through onUpdateAlpha, so the ring pulses outward and
			// fades.
			iTween.ScaleTo(FocusTargetSprite.cachedGameObject, Table1);
			
			Hashtable Table2 = new Hashtable();
			Table2.Add("islocal", true);
			Table2.Add("time", 1f);
			Table2.Add("easetype", iTween.EaseType.easeInQuart);
			Table2.Add("looptype", iTween.LoopType.loop);
			Table2.Add("from", 1.0f);
			Table2.Add("to", 0.0f);
			Table2.Add("onupdate", "onUpdateAlpha");
			Table2.Add("onupdatetarget", cachedGameObject);
			iTween.ValueTo(FocusTargetSprite.cachedGameObject, Table2);
			
		} 
		else
		{
			if (FocusTargetSprite != null)
			{
				Destroy(FocusTargetSprite.cachedGameObject);
				FocusTargetSprite = null;
			}
		}
	}

	// 알파
	void onUpdateAlpha(float value)
	{
		// Needed because Focus(false) clears the field, and Destroy only takes effect at frame
		// end, so a tween update can still arrive.
		if (FocusTargetSprite != null) 
		{
		   FocusTargetSprite.alpha = value;
		}
	}
}
