/*
 * Shows a creature's thumbnail, one visible grade icon per rarity point and a rarity background.
 * onInit must run before UserCreature is set.
 */
using UnityEngine;

public class Creature_Thum : Common_Init {
	public UISprite ThumSprite;
    public UIGrid GradeGrid;
	UISprite BgSprite;
    UISprite [] GradeSprites;
	Ability _UserCreature = null;


	protected override void onInit () {
		base.onInit ();

		BgSprite = GetComponent<UISprite> ();
        GradeSprites = GradeGrid.GetComponentsInChildren<UISprite>(true);
	}

	//유저 Creature를 set한다.
	//유저창이므로 Level에 맞게 Grade 설정
	public Ability UserCreature {
		set{ 
			_UserCreature = value;
			if( UserCreature != null ){
				
				if( ThumSprite != null ){
					SingleInstance<GameManager>.Instance.setThumImage( ThumSprite , UserCreature , false );
				}


                // Rarity 3 shows icons 0 to 2 and hides the rest.
                for( int i = 0 ; i < GradeSprites.Length ; i ++ ){
                    GradeSprites[i].cachedGameObject.SetActive( UserCreature.CharRarity > i );
                }
                GradeGrid.Reposition();

			}
			// Runs even when the creature is null.
			SingleInstance<GameManager>.Instance.setRarityBox( BgSprite , UserCreature );
            
        }
		get{ return _UserCreature; }
	}	
}
