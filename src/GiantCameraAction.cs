/*
 * Builds scripted camera sequences for a giant's start motion and its finish event, on top of
 * BasicCameraAction. SetBasicStartMotionCamera fills the move, zoom and shake lists for character
 * numbers 901 to 904, then starts playback. CheckAllActionFinish is where the base reports
 * completion; at that point this class switches the camera to the giant zoom size and, unless
 * disabled, enters giant mode. It then aims auto-targeting at the front creature.
 * SetFinishEventMotion throws away whatever sequence is running and plays a short move-and-zoom
 * instead.
 */
using UnityEngine;

public class GiantCameraAction : BasicCameraAction
{
	public GiantCameraAction(){
	}



	public override void SetBasicStartMotionCamera(CreatureBasic targetGiant, bool isFinishCall = true){

		base.SetBasicStartMotionCamera(targetGiant, isFinishCall);

		IsIgnoreGamePauseStatus = true;

		// Anchor for the first absolute move: the giant's current local position.
		Vector3 minHighestCamPos = targetGiant.creatureTransform.localPosition;

		#region 캐릭터별 모션 셋팅
		cameraTransform = followCamera.cachedTransform;



		// Numbers outside 901 to 904 get no entries added here. The x offsets are multiplied by
		// faceValue so each path mirrors with it.
		switch(targetGiant.ability.mInfo.CharNo){
		case 901:{
			// The first entry is an absolute moveTo and the rest are relative moveBy steps. For
			// 901 with the giant at (1000, 0) and faceValue 1, the camera goes to (700, 300), then
			// by (150, 150) to (850, 450).
			CameraMoveList.Add(new CameraMoveData(minHighestCamPos + new Vector3(-300f*faceValue, 300f, 0), 0.0f, 0.2f, CameraMoveType.moveTo, CameraEaseType.easeOut));
			CameraMoveList.Add(new CameraMoveData(new Vector3(150*faceValue, 150f, 0), 1.0f, 0.4f, CameraMoveType.moveBy, CameraEaseType.easeInOut));

			CameraZoomList.Add(new CameraZoomData(2f, 0f, 1f, CameraZoomType.zoomTo, CameraEaseType.easeOut));
			CameraZoomList.Add(new CameraZoomData(1.2f, 0.3f, 0.6f, CameraZoomType.zoomTo, CameraEaseType.easeInOut));
			CameraZoomList.Add(new CameraZoomData(1.7f, 0.4f, 0.4f, CameraZoomType.zoomTo, CameraEaseType.easeInOut));
			ViewShakeList.Add(new ViewShakeData(20f, 1.4f, 1.5f));
			break;
		}
		case 902:{
			CameraMoveList.Add(new CameraMoveData(minHighestCamPos + new Vector3(-650f*faceValue, -120f, 0), 0.0f, 0.4f, CameraMoveType.moveTo, CameraEaseType.easeOut));
			CameraMoveList.Add(new CameraMoveData(new Vector3(370*faceValue, 650, 0), 0.3f, 0.4f, CameraMoveType.moveBy, CameraEaseType.easeInOut));
			CameraMoveList.Add(new CameraMoveData(new Vector3(-100*faceValue, -150, 0), 0.4f, 0.3f, CameraMoveType.moveBy, CameraEaseType.easeInOut));

			CameraZoomList.Add(new CameraZoomData(0.8f, 0f, 0.4f, CameraZoomType.zoomTo, CameraEaseType.easeOut));
			CameraZoomList.Add(new CameraZoomData(0.9f, 0.3f, 0.4f, CameraZoomType.zoomTo, CameraEaseType.easeInOut));
			CameraZoomList.Add(new CameraZoomData(1.7f, 0.4f, 0.4f, CameraZoomType.zoomTo, CameraEaseType.easeInOut));
			ViewShakeList.Add(new ViewShakeData(20f, 1.4f, 1.5f));

			break;
		}
		case 903:{
			CameraMoveList.Add(new CameraMoveData(minHighestCamPos + new Vector3(-300f*faceValue, 550f, 0), 0.0f, 0.2f, CameraMoveType.moveTo, CameraEaseType.easeOut));
			CameraMoveList.Add(new CameraMoveData(new Vector3(150f*faceValue, -200, 0), 1.0f, 0.4f, CameraMoveType.moveBy, CameraEaseType.easeInOut));
			
			CameraZoomList.Add(new CameraZoomData(2f, 0f, 1f, CameraZoomType.zoomTo, CameraEaseType.easeOut));
			CameraZoomList.Add(new CameraZoomData(1.2f, 0.3f, 0.6f, CameraZoomType.zoomTo, CameraEaseType.easeInOut));
			CameraZoomList.Add(new CameraZoomData(1.7f, 0.4f, 0.4f, CameraZoomType.zoomTo, CameraEaseType.easeInOut));
			ViewShakeList.Add(new ViewShakeData(20f, 1.4f, 1.5f));
			break;
		}
		case 904:{
			CameraMoveList.Add(new CameraMoveData(minHighestCamPos + new Vector3(-200f*faceValue, 550f, 0), 0.0f, 0.2f, CameraMoveType.moveTo, CameraEaseType.easeOut));
			CameraMoveList.Add(new CameraMoveData(new Vector3(-200f*faceValue, -200, 0), 1.0f, 0.7f, CameraMoveType.moveBy, CameraEaseType.easeInOut));
			
			CameraZoomList.Add(new CameraZoomData(2.5f, 0f, 1f, CameraZoomType.zoomTo, CameraEaseType.easeOut));
			CameraZoomList.Add(new CameraZoomData(1.5f, 0.3f, 0.6f, CameraZoomType.zoomTo, CameraEaseType.easeInOut));
			CameraZoomList.Add(new CameraZoomData(1.7f, 0.4f, 0.4f, CameraZoomType.zoomTo, CameraEaseType.easeInOut));
			ViewShakeList.Add(new ViewShakeData(20f, 1.4f, 1.5f));
			break;
		}
		}
		#endregion

		StartCameraAction();
	}
	
	
	protected override bool CheckAllActionFinish(){
		
		bool isFinish = base.CheckAllActionFinish();
		
		// 모든 모션 셋
		if(isFinish){
			// Runs only once the base reports that every list has finished.
			followCamera.setCameraChangeSize(followCamera.sizeZoomGiant);
			
			if(isFinishFuncCall){
				// SetFinishEventMotion clears this flag, so a finish-event sequence ends without
				// calling SetStartGiantMode again.
				sceneControl.SetStartGiantMode(targetCreature);
			}
			
			Transform targetTran = null;
			CreatureBasic frontCha = SingleInstance<BattleDataManager>.Instance.getSceneControl().checkFrontCreature();
			// With no front creature, auto-targeting is turned off with a null target and the side
			// visibility is left unchanged.
			if(frontCha != null){
				targetTran = frontCha.cachedTransform;
				followCamera.SetAutoSideVisible(frontCha.creaturePosSideRate);
			}
			
			SingleInstance<BattleDataManager>.Instance.getSceneControl().setAutoTargetCamera(false,targetTran);
		}
		
		return isFinish;
	}

	public void SetFinishEventMotion(Vector3 moveToPos, Vector3 moveFinishPos, float moveDuration){
		// Stops the sequence already playing, and the four lists are cleared so none of its
		// leftover entries run again.
		StopAllCoroutines();
		
		CameraZoomList.Clear();
		CameraMoveList.Clear();
		ViewShakeList.Clear();
		TimeScaleList.Clear();
		
		
		isFinishFuncCall = false;
		
		// The camera snaps to moveToPos first, so the move below starts from there.
		followCamera.cachedTransform.localPosition = moveToPos;
		
		// Both the zoom and the move take 70% of moveDuration, for example 1.4 seconds when it is
		// 2.
		CameraZoomList.Add(new CameraZoomData(1.2f, 0f, moveDuration*0.7f, CameraZoomType.zoomTo, CameraEaseType.easeInOut));
		
		CameraMoveList.Add(new CameraMoveData(moveFinishPos, 0.0f, moveDuration*0.7f, CameraMoveType.moveTo, CameraEaseType.easeOut));
		
		StartCameraAction();
	}
	
}
