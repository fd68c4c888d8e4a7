/*
 * Lays out a horizontal wave progress bar. setWaveArea spaces the first TotalWaveCount points
 * evenly over 350 units, links them with connector sprites and pulses a guide at the start.
 * setMoveNextArea slides the guide one spacing to the right. A stage with at most one wave hides
 * the bar.
 */
using UnityEngine;
using System.Collections;

public class WaveArea : Common_Cached 
{
	public WavePoint[] wavePointArr;
	public UISprite[] waveSpriteArr;
	public UISprite[] waveWayArr;
	public UISprite GuideObj;
	
	private float waveTotalSize = 0;
	private float waveOneSize = 0;
	private int totalwaveCount = 0;
	
	private int wideSize = 350;

	private int nowWaveCount = 1;

	public void setWaveArea()
	{
		totalwaveCount = SingleInstance<BattleStageManager>.Instance.TotalWaveCount;
		if(totalwaveCount > 1)
		{
			waveTotalSize = 350;
			// The spacing divides 350 by the gaps between points. With 4 waves it is 116.7, giving
			// x = -175, -58.3, 58.3, 175.
			waveOneSize = waveTotalSize/(totalwaveCount-1);

			GuideObj.cachedTransform.localPosition = new Vector3 (waveTotalSize*-0.5f,0,0);

			for(int i = 0; i<totalwaveCount; i++)
			{
				// The three arrays must hold at least TotalWaveCount entries, and extra entries
				// are hidden below.
				WavePoint targetWP = wavePointArr[i];
				if(i == 0)
				{
					targetWP.setWavePoint(ENUM_WAVE_POINT.START);

					waveSpriteArr[i].cachedGameObject.SetActive(false);
				}
				else if(i == totalwaveCount-1)
				{
					targetWP.setWavePoint(ENUM_WAVE_POINT.END);
				}
				else
				{
					targetWP.setWavePoint(ENUM_WAVE_POINT.MIDDLE);
					
					waveSpriteArr[i].cachedGameObject.SetActive(false);
				}

				targetWP.cachedTransform.localPosition = new Vector3(i*waveOneSize, 0,0) - new Vector3(waveTotalSize*0.5f,0,0);
			}

			for(int i = totalwaveCount; i<wavePointArr.Length; i++)
			{
				wavePointArr[i].cachedGameObject.SetActive(false);
			}

			for(int i = 0; i<totalwaveCount - 1; i++)
			{
				WavePoint startWP = wavePointArr[i];
				WavePoint endWP = wavePointArr[i+1];
				float startWidth = endWP.cachedTransform.localPosition.x - startWP.cachedTransform.localPosition.x;
				Vector3 newPos = startWP.cachedTransform.localPosition;
				newPos.x = newPos.x + startWidth*0.5f;
				waveWayArr[i].cachedTransform.localPosition = newPos;
				// Each connector sits halfway between two points and is as wide as the gap minus
				// the start point's width plus 2. With a 116.7 gap and 70-wide points that is 48.
				waveWayArr[i].width = (int)(startWidth - startWP.sprite.width) + 2;
				startWidth -= endWP.sprite.width;
			}

			for(int i = totalwaveCount-1; i<waveWayArr.Length; i++)
			{
				waveWayArr[i].cachedGameObject.SetActive(false);
			}
			
			Hashtable paramTable = new Hashtable();

			paramTable.Add("looptype", iTween.LoopType.pingPong);
			paramTable.Add("islocal", true);
			paramTable.Add("easetype", iTween.EaseType.easeInOutQuad);
			paramTable.Add("delay", 0);
			paramTable.Add("time", 1);
			float scaleValue = 1.3f;
			paramTable.Add("scale", new Vector3(scaleValue, scaleValue, 1.0f));

			iTween.ScaleTo(GuideObj.cachedGameObject,paramTable);
		}
		else
		{
			cachedGameObject.SetActive(false);
		}
	}

	public void setMoveNextArea()
	{
		nowWaveCount++;
		float time = 1.2f;

		Hashtable paramTable = new Hashtable();
		
		paramTable.Add("looptype", iTween.LoopType.none);
		paramTable.Add("islocal", true);
		paramTable.Add("easetype", iTween.EaseType.easeInOutQuart);
		paramTable.Add("delay", 0);
		paramTable.Add("time", time);
		// The target is measured from the guide's current position, so each call moves it one
		// spacing from wherever it is.
		paramTable.Add("position", GuideObj.cachedTransform.localPosition + new Vector3(waveOneSize,0,0));
		iTween.MoveTo(GuideObj.cachedGameObject,paramTable);

	}

}
