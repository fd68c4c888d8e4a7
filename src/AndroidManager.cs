/*
 * Implements CommonPlatform on Android: UserKey and Login go to the game platform service, and
 * Purchase goes to the store service.
 */
using UnityEngine;

/// <summary>
/// 안드로이드 플랫폼 (구글 플레이 게임 로그인, 스토어 결제)
/// </summary>
public class AndroidManager : MonoSingleInstance<AndroidManager>, CommonPlatform
{
	#region CommonPlatformInterface
	public string UserKey
	{
		get { return PLServiceManager.GamePlatformInstance.user.id; }
	}

	public void Login(System.Action callback)
	{
		PLServiceManager.GamePlatformInstance.signIn(() =>
		{
			if (callback != null)
				callback();
		}, null);
	}

	public void Purchase(string Id, System.Action<bool> callback)
	{
		// Purchases with an empty payload, consumes the product right after a successful buy, and
		// then reports only the success flag.
		PLServiceManager.StoreInstance.purchaseItem(Id, string.Empty, (IsSuccess, purchase) =>
		{
			if (IsSuccess && purchase != null)
				PLServiceManager.StoreInstance.consumeProduct(purchase, null);
			if (callback != null)
				callback(IsSuccess);
		});
	}
	#endregion

	/// <summary>
	/// 레벨, 퀘스트 업적 확인 (declare.ACHIEVE_USE 빌드에서 안드로이드 로그인일 때만)
	/// </summary>
	public void GPGS_Check_Achievements()
	{
		if (!declare.ACHIEVE_USE || SingleInstance<GameManager>.Instance.LoginType != GameManager.ENUM_LOGIN_PLATFORM.ANDROID)
			return;
		// Only logs the level here; nothing is reported to the platform.
		Debug.Log("GPGS achievements : level " + MonoSingleInstance<AccountManager>.Instance.Player.Level.Value);
	}
}
