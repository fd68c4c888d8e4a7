/*
 * Shows a short chat notice that pops in by scaling up, stays for five seconds, fades out and then
 * hides itself. SetChatNotiText is the entry point: it trims long text, starts the pop-in only
 * when no notice is showing, and restarts the fade timer on every call. Closing, whether by either
 * button or at the end of the fade, stops both coroutines and resets the panel to zero scale and
 * zero alpha. Each instance adds itself to ChatManager's notice list on Start and removes itself
 * on destroy.
 */
using UnityEngine;
using System.Collections;
using SocketIO;

public class ChatNoti : Common_Cached {
	[SerializeField]
	UIButton closeButton, textButton;
	[SerializeField]
	UILabel textLabel;
	[SerializeField]
	UIPanel notiPanel;

	bool isNotiOn;
	
	#region PRIVATE_METHOD

	//채팅 공지 패널 초기화.
	void InitNoti()
	{
		// StopCoroutine by name stops only coroutines started by name, which is how both
		// animations are started here.
		StopCoroutine ("NotiOutRator");
		notiPanel.alpha = 0;
		textLabel.text = string.Empty;
		cachedTransform.localScale = Vector3.zero;

		isNotiOn = false;
	}
	#endregion
	void Start ()
	{
		notiPanel.depth = 20000;
		notiPanel.sortingOrder = 20000;

		var tempEvent1 = new EventDelegate ();
		tempEvent1.Set (this, "OnClickButton");
		tempEvent1.parameters [0].value = closeButton;
		closeButton.onClick.Add (tempEvent1);
		
		var tempEvent2 = new EventDelegate ();
		tempEvent2.Set (this, "OnClickButton");
		tempEvent2.parameters [0].value = textButton;
		textButton.onClick.Add (tempEvent2);

		// The Contains check keeps this instance from being listed twice.
		if (!ChatManager.Instance.ChatNotiList.Contains(this))
				ChatManager.Instance.ChatNotiList.Add(this);

	}

	void OnClickButton(UIButton targetButton)
	{
		// Both buttons close the notice first. Only the text button then opens the chat window,
		// and it does not do so while the scenario tutorial is on.
		CloseChatNoti();
		if(targetButton == closeButton)
		{

		}//닫기
		else if(targetButton == textButton)
		{
			if(!SingleInstance<GameManager>.Instance.IsScenarioTutorialOn)
				ChatManager.Show();
		}//채팅창 출력
	}

	//채팅창 보여줄 시 초기화
	void OnEnable()
	{
		InitNoti();
	}

	//파괴 시 공지 리스트에서 제거
	void OnDestroy()
	{
		if(ChatManager.Instance != null && ChatManager.Instance.ChatNotiList.Contains(this))
			ChatManager.Instance.ChatNotiList.Remove(this);
	}
	
	#region PUBLIC_METHOD
	public void NotiSortingOrder(int order)
	{
		notiPanel.sortingOrder = order;
		notiPanel.depth = order;
	}

	public void SetChatNotiText (string strNoti)
	{
		// Unity cannot start coroutines on an inactive object, so the call returns before setting
		// any text or starting an animation.
		if(!cachedGameObject.activeInHierarchy)
		{
			return;
		}

		textLabel.text = strNoti;
		string strTemp = strNoti;
		// Text wider than 360 is cut one character at a time until the width is at most 350, and
		// then ".." is appended. This relies on the label's width following its text as the text
		// changes.
		if(textLabel.width >360)
		{
			while(true)
			{
				if(textLabel.width >350)
				{
					strTemp = strTemp.Substring(0,strTemp.Length-1);
					textLabel.text = strTemp;
				}
				else
				{
					strTemp = CommonNew.StrBuilder2.AppendFormat("{0}..",strTemp).ToString();
					textLabel.text = strTemp;
					break;
				}
			}
		}

		// A notice already on screen is not popped in again. Only its text changes and the fade
		// timer restarts.
		if(!isNotiOn)
		{
			cachedTransform.localScale = Vector3.zero;
			StopCoroutine("NotiInRator");
			StartCoroutine("NotiInRator");
		}

		isNotiOn = true;
		// 페이드 아웃 처리 - 5초 후에 사라짐
		notiPanel.alpha = 1;
		StopCoroutine("NotiOutRator");
		StartCoroutine("NotiOutRator");
	}
	#endregion

	#region COROUTINE_METHOD
	//팝업 들어오는 연출.
	IEnumerator NotiInRator()
	{
		float duration = 0.2f;
		float timer = 0.0f;

		Vector3 startValue = Vector3.zero;
		Vector3 endValue = Vector3.one;

		Transform targetTransform = cachedTransform;

		while(true)
		{
			timer += Time.deltaTime;
			bool isFinish = false;
			if(timer >= duration){
				timer = duration;
				isFinish = true;
			}
			
			float t = timer/duration;
			// Sine easing moves fast at first and slows near the end. Halfway, at 0.1 s, t is
			// sin(π/4) ≈ 0.71, so the scale is about 0.71.
			t = Mathf.Sin(t * Mathf.PI * 0.5f);

			// 포지션 변경 처리
			targetTransform.localScale = Vector3.Lerp(startValue, endValue, t);
			
			if(isFinish)
			{
				targetTransform.localScale = endValue;
				break;
			}
			
			yield return null;
		}
	}

	//채팅 대화창 종료 연출 코루틴 종료.
	void CloseChatNoti()
	{
		StopCoroutine("NotiInRator");
		StopCoroutine("NotiOutRator");
		InitNoti ();
	}

	//패널 사라지는 연출.
	IEnumerator NotiOutRator()
	{
		// The five-second wait uses scaled time, while the one-second fade below advances with
		// unscaled delta time.
		yield return new WaitForSeconds (5.0f);
		float timer = 0.0f;
		float duration = 1.0f;
		
		float startValue = notiPanel.alpha;
		float endValue = 0;
		
		while(true)
		{
			bool isFinish = false;
			
			timer += Time.unscaledDeltaTime;
			
			if(timer > duration)
			{
				timer = duration;
				isFinish = true;
			}
			float t = (timer)/duration;
			
			notiPanel.alpha = Mathf.Lerp(startValue, endValue, t);
			
			if(isFinish)
			{
				break;
			}
			
			yield return null;
		}
		// After the fade the notice resets to hidden with isNotiOn false, so the next
		// SetChatNotiText pops it in again.
		CloseChatNoti ();
	}
	#endregion
}
