using UnityEngine;

public class SpineBasicAnimation : Common_Init 
{
	// 로드 하려는 Bundle
	public string BundleName;
	// 로드 하려는 폴더
	public string FileName;
	// 애니메이션 이름
	public string AnimationName;
	// 루프 하는지 여부
	public bool Loop;

	// 스파인 모델
	private SkeletonAnimation Spine;

	protected override void onInit ()
	{
		base.onInit ();
		Spine = GetComponent<SkeletonAnimation>();
	}

	protected override void onStart ()
	{
		base.onStart ();
		// 기본 애니메이션 로드
		SingleInstance<SpineManager>.Instance.ChangeSpine(Spine, FileName, BundleName, FileName, null);
		if(Spine != null)
		{
			Spine.state.SetAnimation(0, AnimationName, Loop);
		}
	}
}
