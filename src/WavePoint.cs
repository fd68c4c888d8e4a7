/*
 * Sets a wave point's sprite name for its START, MIDDLE or END role and fixes its size at 70x70.
 */
using UnityEngine;

public class WavePoint : Common_Cached {

	public UISprite sprite;
	public void setWavePoint(ENUM_WAVE_POINT type)
	{
		// Falls back to this object's UISprite when none was assigned.
		if(sprite == null)sprite = GetComponent<UISprite>();
		switch(type){
			case ENUM_WAVE_POINT.START:
				sprite.spriteName = "v1_map_box1";
				sprite.width = 70;
				sprite.height = 70;
			break;
			
			case ENUM_WAVE_POINT.MIDDLE:
				sprite.spriteName = "v1_map_box2";
				sprite.width = 70;
				sprite.height = 70;
			break;

			case ENUM_WAVE_POINT.END:
				sprite.spriteName = "v1_map_box3";
				sprite.width = 70;
				sprite.height = 70;
			break;
		}
	}	
}
