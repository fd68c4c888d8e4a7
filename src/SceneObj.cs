using UnityEngine;

/// <summary>
/// 씬 오브젝트(로비, 월드맵, 길드로비, 전투)의 기본
/// </summary>
public abstract class SceneObj : UpdatePopup {
	private float LoadStartTime;

	protected override void onInit() {
		base.onInit();
		LoadStartTime = Time.realtimeSinceStartup;
	}

	/// <summary>
	/// 씬 준비에 걸린 시간을 남긴다
	/// </summary>
	protected void CallLoadSceneTime() {
		Debug.Log(name + " LoadSceneTime : " + (Time.realtimeSinceStartup - LoadStartTime));
	}
}
