/*
 * Runs the full-screen giant entrance behind the battle: a darkened backdrop, a large Spine
 * illustration of the allied or enemy giant, a coloured particle and streaking light bars.
 * ReadyGiantBehindArea must run first, because it loads both skeletons and stores the giant
 * numbers that StartGiantBehind later reads. StartGiantBehind(..., true) slides the chosen
 * skeleton in with iTween. When the tween completes, GiantTouchStartFinc triggers the scene's
 * giant start effect. StartGiantBehind(..., false) slides it back out, and GiantTouchFinishFinc
 * then restores the battle. All timing uses unscaled time, so the sequence plays while game time
 * is slowed or stopped.
 */
using UnityEngine;
using System.Collections;

public class GiantBehindArea : Common_Cached{
	
	public Transform thisTransform;
	public UIPanel giantPanel;
	public UISprite [] lightList;
	public UnityEngine.Camera viewCamera;
	public SkeletonAnimation giantAlianceIlustSkeleton;
	public SkeletonAnimation giantEnemyIlustSkeleton;
	public ParticleControl giantBehindParticle;
	public UISprite blickSprite;

	bool isLightEffectStatus = false;

	int alianceGiantNo = 0;
	int enemyGiantNo = 0;
	int targetGiantNo = 0;

	Color giantParticleColor;

	float cameraAddValueY = 0f;
	
	void Start(){
		
		if(CreatureBasic.Is3DConverting){
			this.cachedTransform.localPosition = new Vector3(0, 0, 900);
		}

		// The giant skeletons are later drawn at this order minus one (2), which puts them just
		// under the panel.
		giantPanel.sortingOrder = 3;
		
		for(int i=0; i<lightList.Length; i++){
			// Lights stay hidden until StartLightEffect(true) turns them on.
			lightList[i].cachedGameObject.SetActive(false);
		}
		giantBehindParticle.cachedGameObject.SetActive(false);
	}




	public void ReadyGiantBehindArea(int alianceNo, int enemyNo){

		if(CreatureBasic.Is3DConverting){
			this.cachedTransform.localPosition = new Vector3(0, 0, 900);
		}
		UISprite sprite = null;
		// A zero number means no giant for that side, and that skeleton is left unchanged.
		// Otherwise the asset id is the number plus 900, so 2 loads "CharacterData_902".
		if(alianceNo != 0){
			alianceGiantNo = alianceNo;
			int charNo = alianceNo + 900;
			string spinePath = CommonNew.StrBuilder.AppendFormat("CharacterData_{0}",charNo).ToString();
			
			SingleInstance<SpineManager>.Instance.ChangeSpine(giantAlianceIlustSkeleton, spinePath, "ChaSkeletonData");
			// Loaded fully transparent. StartGiantBehind makes it opaque only when it shows the
			// giant.
			giantAlianceIlustSkeleton.SpineColor = new Color(1,1,1,0);
		}

		if(enemyNo != 0){
			enemyGiantNo = enemyNo;
			int charNo = enemyNo + 900;
			string spinePath = CommonNew.StrBuilder.AppendFormat("CharacterData_{0}",charNo).ToString();
			SingleInstance<SpineManager>.Instance.ChangeSpine(giantEnemyIlustSkeleton, spinePath, "ChaSkeletonData");
			giantEnemyIlustSkeleton.SpineColor = new Color(1,1,1,0);
		}
	}

	void ResizeForCamera(){
		float scaleSize = viewCamera.orthographicSize;
		thisTransform.localScale = new Vector3(scaleSize,scaleSize,1);
	}

	IEnumerator CheckCameraSizeRator(){
		while(true){
			ResizeForCamera();
			yield return null;
		}
	}

	void StopGiantBehind(){

		StopCoroutine("CheckCameraSizeRator");
	}

	public void StartGiantBehind(bool isAliance, bool isOn, bool isActiveAction = true, bool isCameraColtrol = true, float cameraAddY=700){
		targetGiantNo = 0;

		SkeletonAnimation targetSpine = null;

		if(isAliance){
			targetGiantNo = alianceGiantNo;
			targetSpine = giantAlianceIlustSkeleton;

		}else{
			targetGiantNo = enemyGiantNo;
			targetSpine = giantEnemyIlustSkeleton;
		}

		Hashtable moveInHash = new Hashtable();
		moveInHash.Add("looptype" , iTween.LoopType.none);
		moveInHash.Add("islocal" , true);
		moveInHash.Add("ignoretimescale" , true);

		
		Vector3 firstPosition;
		float scaleValue = 1;
		
		// 기준 좌표 셋팅
		firstPosition = new Vector3(-SingleInstance<BattleDataManager>.Instance.ScreenSize.x, -SingleInstance<BattleDataManager>.Instance.ScreenSize.y-800f, 0);
		
		
		scaleValue = 1;
		if(!isAliance){
			firstPosition.x *= -1;
			// scaleValue mirrors the x of every tween target below for the enemy side.
			scaleValue = -1;
		}


		if(isOn){
			SingleInstance<SoundManager>.Instance.playEffect("Sound_GamePlay_Basic", "titan_SFX2", true);
			Vector3 rotationValue = new Vector3(0, 0, 0);		
			// Giant 1 is drawn at 1.8 and every other giant at 1.5. The ally gets a negative x
			// scale so it faces the other way.
			float chaSize = 1.5f;

			switch(targetGiantNo){
				case 1:{

					chaSize = 1.8f;
					rotationValue.z = 0;
					break;
				}
			}
			
			targetSpine.cachedTransform.localPosition = firstPosition;
			targetSpine.cachedTransform.localRotation = Quaternion.Euler(rotationValue);
			if(isAliance){
				targetSpine.cachedTransform.localScale = new Vector3(-chaSize,chaSize,1);
			}else{
				targetSpine.cachedTransform.localScale = new Vector3(chaSize,chaSize,1);
			}

			// Fades the black backdrop up to full over about a second.
			SetBlackBackToAlpha(1);
			
			// Spine setup runs only once the skeleton has an animation state. The movement tween
			// below still runs either way.
			if(targetSpine.state != null){
				targetSpine.SpineColor = new Color(1,1,1,1);
				targetSpine.GetComponent<Renderer>().sortingOrder = giantPanel.sortingOrder-1;

				targetSpine.isSkeletonForceStop = false;
				targetSpine.IgnoreTimeScale = true;
				targetSpine.state.SetAnimation(0, "skill_ready_motion", false);
				
				// Holds the ready motion frozen for a moment, then eases it up to normal speed.
				StartCoroutine(SkeletonTimeScaleControl(targetSpine));
			}

			
			moveInHash.Add("time" , 0.7f);
			moveInHash.Add("delay" , 0.3f);

			if(isActiveAction){
				// iTween calls GiantTouchStartFinc by name on this object when the tween ends, so
				// renaming that method breaks the hand-off. With isActiveAction false the giant
				// slides in and nothing more happens.
				moveInHash.Add("oncompletetarget" , this.cachedGameObject);
				moveInHash.Add("oncomplete" , "GiantTouchStartFinc");
			}
			
			switch(targetGiantNo){
				// Targets are mirrored for the enemy by scaleValue, so enemy giant 2 ends at (400,
				// -400).
				case 1:	{
					moveInHash.Add("easetype" , iTween.EaseType.easeInQuart);
					moveInHash.Add("position" , new Vector3(-500f*scaleValue, -550, 0));

					giantParticleColor = new Color(107/255f,102/255f,1,1);
					break;
				}
				case 2:{
					moveInHash.Add("easetype" , iTween.EaseType.easeInQuart);
					moveInHash.Add("position" , new Vector3(-400f*scaleValue, -400f, 0));
					
					giantParticleColor = new Color(1,167/255f,167/255f,1);
					break;
				}
				case 3:{
					moveInHash.Add("easetype" , iTween.EaseType.easeInQuart);
					moveInHash.Add("position" , new Vector3(-350*scaleValue, -400, 0));
					
					giantParticleColor = new Color(107/255f,102/255f,1,1);
					break;
				}
				default:{
					moveInHash.Add("easetype" , iTween.EaseType.easeInQuart);
					moveInHash.Add("position" , new Vector3(-300*scaleValue, -550, 0));
					
					giantParticleColor = new Color(107/255f,102/255f,1,1);
				
					
					break;
				}
			}
			giantBehindParticle.SetColor(true, giantParticleColor);
		}else{
			moveInHash.Add("time" , 0.7f);
			moveInHash.Add("easetype" , iTween.EaseType.easeInBack);
			moveInHash.Add("oncompletetarget" , this.cachedGameObject);
			// The exit ends in GiantTouchFinishFinc, which restores the battle.
			moveInHash.Add("oncomplete" , "GiantTouchFinishFinc");
			moveInHash.Add("position" , firstPosition);
		}

		// Stops any tween still running on the skeleton so it cannot fight the new move.
		iTween.Stop(targetSpine.cachedGameObject);
		iTween.MoveTo(targetSpine.cachedGameObject, moveInHash);



		// The light bars fade out as the giant enters and fade back in as it leaves.
		SetLightEffectAlpha(!isOn);
	}
	

	/// <summary>
	/// Uses the character-number form (901 to 903), whereas StartGiantBehind switches on the plain
	/// giant number. The colours match the ones StartGiantBehind picks for giants 1 to 3.
	/// </summary>
	public void SetGiantStartParticle(int targetGiantNo)
	{
		switch(targetGiantNo){
			case 901:{
				giantParticleColor = new Color(107/255f,102/255f,1,1);
				break;
			}
			case 902:{
				giantParticleColor = new Color(1,167/255f,167/255f,1);
				break;
			}
			case 903:{
				giantParticleColor = new Color(107/255f,102/255f,1,1);
				break;
			}
			default:{
				giantParticleColor = new Color(107/255f,102/255f,1,1);
				break;
			}
		}

		if(giantBehindParticle != null){
			giantBehindParticle.SetColor(true, giantParticleColor);
			giantBehindParticle.ignoreTimeScaleNoneStopStatus = true;
			giantBehindParticle.ignoreTimeScale = true;
			giantBehindParticle.SetSortingOrder(2, 0, NGUIDepth.ENUM_NGUI_DEPTH_TYPE.FRONT);
			
			// Switching the object off and on makes it go through an enable again each time this
			// is called.
			giantBehindParticle.cachedGameObject.SetActive(false);
			giantBehindParticle.cachedGameObject.SetActive(true);
		}else{
		}
		
	}

	void SetBlackBackToAlpha(float toValue)
	{
		// The coroutine is started by name because StopCoroutine with a string stops only
		// coroutines that were started with a string. A new fade therefore cancels the one still
		// running.
		StopCoroutine("BlackBackToAlphaRator");
		StartCoroutine("BlackBackToAlphaRator", toValue);
	}

	/// <summary>
	/// Mathf.Lerp clamps its factor, so after one unscaled second the alpha rests at the target.
	/// The loop keeps writing that value until the next SetBlackBackToAlpha stops it.
	/// </summary>
	IEnumerator BlackBackToAlphaRator(float toValue)
	{
		float startValue = blickSprite.alpha;
		float endValue = toValue;
		float timer = 0;

		while(true)
		{
			timer += Time.unscaledDeltaTime;
			blickSprite.alpha = Mathf.Lerp(startValue, endValue, timer);

			yield return null;
		}
	}

	void GiantTouchStartFinc (){
		switch(targetGiantNo){
			case 1:{
				SingleInstance<BattleDataManager>.Instance.getSceneControl().followCamera.setShake(0.7f,50f,1f,true,0);
				break;
			}
			case 2:{
				SingleInstance<BattleDataManager>.Instance.getSceneControl().followCamera.setShake(0.7f,50f,1f,true,0);
				break;
			}
		}
		// Runs for every giant. Only giants 1 and 2 also get a camera shake.
		SingleInstance<BattleDataManager>.Instance.getSceneControl().giantStartEffect.GiantTestEventOn();

		// Calls setGiantTouchStop 1.5 unscaled seconds after the giant arrives.
		StartCoroutine("waitToEffectStart", 1.5f);
	}



	IEnumerator waitToEffectStart(float delay){
		
		float timer = 0;
		while(true){
			timer += Time.unscaledDeltaTime;
			if(timer > delay)
				break;
			
			yield return null;
		}
		
		SingleInstance<BattleDataManager>.Instance.getSceneControl().giantStartEffect.setGiantTouchStop();
	}

	
	void GiantTouchFinishFinc (){

		// Clears the backdrop and hides both skeletons and the particle before setting the
		// all-stop flag back to false and handing the camera back to auto-targeting.
		SetBlackBackToAlpha(0);
		giantAlianceIlustSkeleton.SpineColor = new Color(1,1,1,0);
		giantEnemyIlustSkeleton.SpineColor = new Color(1,1,1,0);
		giantBehindParticle.cachedGameObject.SetActive(false);
		SingleInstance<BattleDataManager>.Instance.SetAllStop(false);

		

		SingleInstance<BattleDataManager>.Instance.getSceneControl().setAutoTargetCamera(true);
	}
	

	IEnumerator SkeletonTimeScaleControl(SkeletonAnimation skeleton)
	{
		// The speed factor is held at 0 for one unscaled second, then raised to 1 over two seconds
		// along a sine ease-out. One second into that ramp, t is 0.5 and the rate is sin(π/4),
		// about 0.71.
		skeleton.timeScaleRate = 0f;

		float delayTimer = 0;
		while(true)
		{
			delayTimer += Time.unscaledDeltaTime;
			
			if(delayTimer >= 1.0f)
				break;
				
			yield return null;
		}
		
		// Slow
		float lerpTime = 2.0f;
		float currentLerpTime = 0f;
		
		while(true)
		{
			bool isFinish = false;
			currentLerpTime += Time.unscaledDeltaTime;

			// Clamping to the end of the ramp makes the final frame set exactly 1 before the loop
			// exits.
			if(currentLerpTime > lerpTime)
			{
				currentLerpTime = lerpTime;
				isFinish = true;
			}

			float t = currentLerpTime / lerpTime;
			t = Mathf.Sin(t * Mathf.PI * 0.5f);
	
			float toValue = Mathf.Lerp(0f, 1f, t);
			skeleton.timeScaleRate = toValue;

			if(isFinish)
			{
				break;
			}
			
			yield return null;
		}
	}

	void SetLightEffectAlpha(bool isOn){

		float toAlpha = 0;
		float alphaTime = 0.5f;

		if(isOn)
			toAlpha = 1;


		for(int i=0; i<lightList.Length; i++){
			// Each sprite gets its own coroutine, so all of them fade in parallel over 0.5
			// seconds.
			StartCoroutine(SetLightEffectAlphaRator(lightList[i], toAlpha, alphaTime));
		}
	}

	IEnumerator SetLightEffectAlphaRator(UISprite targetSprite, float toAlpha, float duration)
	{		

		float lerpTime = duration;
		float currentLerpTime = 0f;

		float startValue = targetSprite.alpha;
		float finishValue = toAlpha;



		while(true)
		{
			bool isFinish = false;
			currentLerpTime += Time.unscaledDeltaTime;
			if(currentLerpTime > lerpTime){
				currentLerpTime = lerpTime;
				isFinish = true;
			}
			
			float perc = currentLerpTime / lerpTime;
			
			float toValue = Mathf.Lerp(startValue,finishValue, perc);
			targetSprite.alpha = toValue;
			
			if(isFinish){
				// Forces the exact target value on the last frame.
				targetSprite.alpha = finishValue;
				break;
			}
			yield return null;
		}

	}


	public void StartLightEffect(bool isOn){

		if(isOn){
			Hashtable moveInHash = new Hashtable();
			moveInHash.Add("looptype" , iTween.LoopType.loop);
			moveInHash.Add("islocal" , true);
			moveInHash.Add("ignoretimescale" , true);
			
			for(int i=0; i<lightList.Length; i++){
			
				lightList[i].cachedGameObject.SetActive(true);
				lightList[i].depth = blickSprite.depth+1;
				lightList[i].width = Random.Range(200, 600);
				lightList[i].height = Random.Range(5, 11);
				// Each bar starts one bar-width past the left screen edge and loops to one width
				// past the right edge. Its width is 200 to 599 and its height 5 to 10, since the
				// integer Random.Range excludes the maximum.
				lightList[i].cachedTransform.localPosition = new Vector3(SingleInstance<BattleDataManager>.Instance.ScreenSize.x*-0.5f - lightList[i].width, Random.Range(-150, 300), 0f);
				
				// Each bar needs its own copy of the hash, because Hashtable.Add throws when a key
				// such as "time" is added twice.
				Hashtable moveItemHash = (Hashtable)moveInHash.Clone();
				
				// The integer range 10 to 24 gives a crossing time of 1.0 to 2.4 seconds.
				moveItemHash.Add("time" , Random.Range(10,25)*0.1f);
				moveItemHash.Add("position" , new Vector3(SingleInstance<BattleDataManager>.Instance.ScreenSize.x *0.5f + lightList[i].width, lightList[i].cachedTransform.localPosition.y, 0f));
				
				// Random.Range(0,2) returns only 0 or 1, so both ease types are equally likely.
				switch(Random.Range(0,2)){
					case 0:{
						moveItemHash.Add("easetype" , iTween.EaseType.easeInOutQuart);
						break;
					}
					case 1:{
						moveItemHash.Add("easetype" , iTween.EaseType.easeInQuart);
						break;
					}
				}
				iTween.MoveTo(lightList[i].cachedGameObject, moveItemHash);
				
			}
		}else{
			for(int i=0; i<lightList.Length; i++){
				// The looping tweens must be stopped explicitly before the bars are hidden.
				iTween.Stop(lightList[i].cachedGameObject);
				lightList[i].cachedGameObject.SetActive(false);
				
			}
		}
	}

}
