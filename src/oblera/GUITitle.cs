/*
 * Each frame, even in edit mode, stores the world positions of the main camera's top-left and
 * bottom-right viewport corners, taken at a depth equal to minus the camera's z. The handlers
 * below only call the empty Debug.Log.
 */
using UnityEngine;

namespace oblera{
/// <summary>
/// タイトルシーンのスクリーン座標取得クラス
/// </summary>
[ExecuteInEditMode]
public class GUITitle : MonoBehaviour {

	
    public enum eSceneName
    {
        Title,  //   タイトル
        Game,   //   ゲームプレイ
        Pause,  //   ポーズメニュー
        Result, //   リザルトメニュー
        Ranking,//   ランキングメニュー
    }

   	public	Vector2	m_Point1;
	public Vector2 m_Point2;


    void Start()
    {
    }

	// Update is called once per frame
	void Update () 
	{
		// スクリーン座標位置補正
		float cameraPos = -Camera.main.transform.position.z;

		// Viewport (0,1) is the top-left corner and (1,0) the bottom-right; assigning the result
		// to a Vector2 drops its z.
		m_Point1 = Camera.main.ViewportToWorldPoint( new Vector3( 0.0f, 1.0f, cameraPos ) );
		m_Point2 = Camera.main.ViewportToWorldPoint( new Vector3( 1.0f, 0.0f, cameraPos ) );



	}
	public void NextRanking()
	{
        Debug.Log( "Ranking" );
	}
	public void SeVolumeToggle()
	{
        Debug.Log( "Se" );
	}
	public void BgmVolumeToggle()
	{
		Debug.Log( "Bgm" );
	}
}
}
