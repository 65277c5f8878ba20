/*
 * Turns a 2D collider into a touch button driven by InputManager. A touch that goes down inside
 * the collider is locked to this button and applies the press look: shrink and fade, a swapped
 * sprite, or nothing. When that touch goes up, OnTap is sent if the touch was not a flick and
 * ended inside the collider, and then the look is undone. Instances register in a static list so
 * ResetButton can release every pressed one, and the static isButtonEnable flag gates presses for
 * all buttons at once.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

namespace oblera{
/// <summary>
/// GUI専用のボタンクラス
/// </summary>
[RequireComponent (typeof ( Collider2D ) )]
public class GUIButton : MonoBehaviour
{
	public enum TYPE
	{
		SCALE,	//	押されたらスケール変化
		SPRITE,//	押されたらスプライト変化
		NONE,	//	変化しない
	}

    private SpriteRenderer sRenderer;

    [SerializeField]
    [Header("押されたときの挙動")]
	private TYPE type;

    [SerializeField][Header("（TYPE : SPRITE時）押されているときのスプライト")]
	private Sprite pushOnSprite;

    /// <summary>
    /// Holds the sprite from Awake, which SPRITE mode restores on release; SetSprite can replace
    /// it.
    /// </summary>
    private Sprite mPushWait;   //初期スプライト保存用

	private Collider2D mButton;

	private bool mIsPush = false;

	private LayerMask mLayer;

    public bool isEnabled = true;

	[SerializeField][Header("（TYPE : SCALE時）押されているときのスケール")]
	private Vector3 pushScale = Vector3.one * 0.15f;
	[SerializeField][Header("（TYPE : SCALE時）押されているときの不透明度")]
	private float pushAlpha = 0.6f;                        //押された時に透明化する量
    
    //  押したボタンのID
    private int mTouchId = InputManager.DISABLE_ID;

    //  ボタンクラスの管理
    static List<GUIButton> mTargets = new List<GUIButton>();

    //  ボタンを押す操作ができるかのフラグ
    public static bool isButtonEnable = true;

	void Awake()
	{
		mPushWait = gameObject.GetComponent<SpriteRenderer>().sprite;	//　初期スプライト保存

		// A mask holding only this object's layer bit; for example, layer 5 gives 32, so touch
		// tests consider colliders on that layer only.
		mLayer = 1 << gameObject.layer;	//　ビットシフトコピー

        mTargets.Add( this );	//　ボタンリストに登録

       isEnabled = true;

		mButton = transform.collider2D;
		sRenderer = transform.GetComponent<SpriteRenderer>();
	}
    void OnDestroy()
    {
        mTargets.Remove( this );    //ボタンリストから解除
    }

	void Update ()
	{
        // While disabled, an instance keeps whatever pressed state it had, since Update skips the
        // reset path too.
        if (!isEnabled) { return; }

		UpdateStatus();
    }

	void UpdateStatus()
	{
        // タッチダウンしていて、且つボタンが押されてない時にボタンが押された時
        if (InputManager.I.isTouchDown(false) && !mIsPush && isButtonEnable)
        {
            // ボタンとタッチが重なっていたら
            if ((mTouchId = InputManager.I.getTouchInCollider(mButton, mLayer, false)) != InputManager.DISABLE_ID)
            {
                // 他のボタンのタッチ判定を無効化
                InputManager.I.setLock(mTouchId, true);

                OnButtonDown();
            }
        }
        // ボタンが押されてるとき、そのタッチがアップならば
        else if (mIsPush && InputManager.I.isUp(mTouchId) && isButtonEnable)
        {
            // タップ判定
            if (!InputManager.I.isFlicked(mTouchId)
                && InputManager.I.isTouchInCollider(mTouchId, InputStatus.up, mButton, mLayer))
            {
                // SendMessage calls OnTap on the components of this GameObject; with the default
                // options, Unity reports an error if no component has that method.
                SendMessage("OnTap");
            }
            // ボタンリアクション
            OnButtonUp();
            // 登録されているタッチIDを削除
            mTouchId = InputManager.DISABLE_ID;
        }

        // Disabling presses while this button is held cancels the press without a tap and releases
        // its touch lock.
        if (mIsPush && !isButtonEnable)
        {
            OnReset();
        }
	}

	void OnButtonDown()
	{
		switch( type )
		{
		case TYPE.SCALE:
			// SCALE subtracts a fixed amount rather than a factor: from (1,1,1) with the default
			// pushScale of 0.15, the button becomes (0.85,0.85,0.85), and OnButtonUp adds the
			// amount back.
			mButton.transform.localScale -= pushScale;
			// Alpha drops to pushAlpha while the RGB keeps the current color; release sets plain
			// white.
			Color c = mButton.gameObject.GetComponent<SpriteRenderer>().color;
			c.a = pushAlpha;
			sRenderer.color = c;
			break;
		case TYPE.SPRITE:
			sRenderer.sprite = pushOnSprite;
			break;
		}

		mIsPush = true;
	}

	void OnButtonUp()
	{
		switch( type )
		{
		case TYPE.SCALE:
			mButton.transform.localScale += pushScale;
			sRenderer.color = Color.white;
			break;
		case TYPE.SPRITE:
			sRenderer.sprite = mPushWait;
			break;
		}

		mIsPush = false;

	}

    /// <summary>
    /// Only for a pressed button: on others SCALE buttons would grow by pushScale.
    /// </summary>
    void OnReset()
    {
        // リアクション終了
        OnButtonUp();
        // ロック解除
        InputManager.I.setLock(mTouchId, false);
        // 登録されているタッチIDを削除
        mTouchId = InputManager.DISABLE_ID;
    }

    /// <summary>
    /// 全てのボタンの押す操作を無効化する
    /// </summary>
	public static void DisableButton()
    {
        isButtonEnable = false;
	}

    /// <summary>
    /// 全てのボタンの押す操作を有効化する
    /// </summary>
    public static void EnableButton()
    {
        isButtonEnable = true;
	}

    /// <summary>
    /// 全ての(attachされてる)ボタンを押されていない状態に戻す
    /// </summary>
    public static void ResetButton()
    {
        foreach (var target in mTargets)
        {
            if (target.mIsPush) target.OnReset();
        }
    }

	/// <summary>
	/// Changes only the stored sprites; the sprite currently shown stays until the next press or
	/// release swaps it.
	/// </summary>
	public void SetSprite( Sprite wait, Sprite push )
	{
		pushOnSprite = push;
		mPushWait = wait;
	}
	public void SetSprite( Sprite wait )
	{
		mPushWait = wait;
	}
}
}
