/*
 * Base for scenes: showing refocuses popups, exiting destroys or only deactivates the cached
 * object, and the back key reports true.
 */
using UnityEngine;

public abstract class SceneParent : Common_Init
{
	public string SceneName
	{get;set;}

	public virtual void ShowScene()
	{
		SingleInstance<PopupManager>.Instance.FocusPopupUpdate();
	}

	public virtual void ExitScene(bool IsDestroy)
	{
		if( IsDestroy )
			GameObject.Destroy(cachedGameObject);
		else
			cachedGameObject.SetActive(false);
	}

	public virtual bool onClickBackKey()
	{
		return true;
	}
}
