/*
 * Moves a random semi-transparent cloud sprite left across a panel and wraps it to the right once
 * it passes a random off-screen edge; Awake sets sprite and size, Start sets position and speed.
 */
using UnityEngine;
using System.Collections.Generic;

public class WorldMap_Cloud : MonoBehaviour
{
	public UIPanel TargetPanel;
	[SerializeField]
	private UISprite CloudSprite;

	private float EndPosX;
	private float MoveSpeed;
	private Transform CloudTrans;
	private static List<float> PosYList = new List<float>();

	// Use this for initialization
	void Awake()
	{
		CloudSprite = GetComponent<UISprite>();
		CloudTrans = CloudSprite.transform;

		// Integer Range excludes its max, so the name is cloud_1a or cloud_2a.
		CloudSprite.spriteName = CommonNew.StrBuilder.AppendFormat( "cloud_{0}a", UnityEngine.Random.Range( 1, 3 ) ).ToString();
		GameManager.Instance.setSpriteOriginSize( CloudSprite, UnityEngine.Random.Range( 2f, 3f ) );

		CloudSprite.alpha = 0.7f;
	}

	// Use this for initialization
	void Start()
	{
		float ViewContentX = TargetPanel.GetViewSize().x;
		float ViewContentY = TargetPanel.GetViewSize().y;

		// Left edge is half the view width plus one to three sprite widths past it; e.g. width
		// 1000, extra 200 gives -700.
		EndPosX = -ViewContentX / 2.0f - UnityEngine.Random.Range( CloudSprite.width, CloudSprite.width * 3 );

		float PosX = UnityEngine.Random.Range( -EndPosX, EndPosX );

		bool bChk = false;
		float PosY = 0;
		// At least five Y draws run, and the last one is kept.
		for ( int i = 0; ( bChk == false ) || ( i < 5 ); ++i )
		{
			bChk = true;

			PosY = UnityEngine.Random.Range( -ViewContentY / 2f, ViewContentY / 2f );

			for ( int k = 0; k < PosYList.Count; ++k )
			{
				if ( PosYList[ k ] >= ( PosY - CloudSprite.height / 2 ) || PosYList[ k ] <= ( PosY + CloudSprite.height / 2 ) )
				{
					bChk = false;
					break;
				}
			}
		}

		MoveSpeed = UnityEngine.Random.Range( 0.3f, 0.8f );

		CloudTrans.localPosition = new Vector3( PosX, PosY, 0 );
	}

	// Update is called once per frame
	void Update()
	{
		if ( CloudTrans.localPosition.x < EndPosX )
		{
			// Jump to the mirror point on the right, e.g. 700 for an edge of -700.
			CloudTrans.localPosition = new Vector3( -EndPosX, CloudTrans.localPosition.y, 0 );
			return;
		}

		CloudTrans.localPosition += new Vector3( -MoveSpeed, 0, 0 );
	}
}
