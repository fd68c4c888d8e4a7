using UnityEngine;

/// <summary>
/// 파티클 묶음 제어 (재생, 정지, 그리는 순서, 색). ignoreTimeScale 이면 시간이 멈춰도 진행한다
/// </summary>
public class ParticleControl : Common_Cached
{
	public bool ignoreTimeScale = false;
	/// <summary>
	/// 시간이 멈춰 있는 동안에도 계속 재생 상태로 둔다
	/// </summary>
	public bool ignoreTimeScaleNoneStopStatus = false;

	private ParticleSystem[] _Particles;

	private ParticleSystem[] Particles
	{
		get
		{
			if (_Particles == null)
				_Particles = GetComponentsInChildren<ParticleSystem>(true);
			return _Particles;
		}
	}

	/// <summary>
	/// 묶음의 파티클들
	/// </summary>
	public ParticleSystem[] control
	{
		get { return Particles; }
	}

	public void Play()
	{
		if (!cachedGameObject.activeSelf)
			cachedGameObject.SetActive(true);
		for (int i = 0; i < Particles.Length; i++)
			Particles[i].Play(false);
	}

	public void Stop()
	{
		for (int i = 0; i < Particles.Length; i++)
			Particles[i].Stop(false);
	}

	/// <summary>
	/// 모든 렌더러의 순서를 Order + AddOrder 로 (BACK 이면 그 한 칸 뒤)
	/// </summary>
	public void SetSortingOrder(int Order, int AddOrder = 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE Type = NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT)
	{
		int order = Order + AddOrder + (Type == NGUIDepth.ENUM_NGUI_DEPTH_TYPE.BACK ? -1 : 0);
		Renderer[] renderers = GetComponentsInChildren<Renderer>(true);
		for (int i = 0; i < renderers.Length; i++)
			renderers[i].sortingOrder = order;
	}

	/// <summary>
	/// 파티클 시작 색 (IsChildren 이면 자식 파티클까지)
	/// </summary>
	public void SetColor(bool IsChildren, Color color)
	{
		ParticleSystem[] targets = IsChildren ? Particles : GetComponents<ParticleSystem>();
		for (int i = 0; i < targets.Length; i++)
			targets[i].startColor = color;
	}

	void Update()
	{
		if (!ignoreTimeScale || Time.timeScale > 0f)
			return;
		for (int i = 0; i < Particles.Length; i++)
		{
			if (ignoreTimeScaleNoneStopStatus || Particles[i].isPlaying)
				Particles[i].Simulate(Time.unscaledDeltaTime, false, false);
		}
	}
}
