/*
 * Tracks each finger's press, hold and release, with the left mouse button standing in as finger 0
 * when no touch exists. Every query first calls refresh, which rebuilds the finger list once per
 * frame, so all callers in a frame get the same answers. Down and up each last one frame. A locked
 * finger's press is hidden from the checks that leave locks out. While isEnabled is false, queries
 * report nothing, but fingers are still tracked.
 */
using UnityEngine;
using System.Collections.Generic;

namespace oblera
{
	/// <summary>
	/// タッチ入力の管理 タッチが無いときはマウスを指1本（ID 0）として扱う
	/// </summary>
	public class InputManager : Singleton<InputManager>
	{
		public static int DISABLE_ID = -1;
		public static Vector2 DEFAULT_POSITION = Vector2.zero;

		//falseの間はタッチを報告しない
		public bool isEnabled = true;

		[SerializeField]
		[Header("フリックとみなす移動量（ピクセル）")]
		private float mFlickLength = 30f;

		//指ごとの状態
		private class Finger
		{
			public int id;
			public Vector2 position;	//現在位置
			public Vector2 start;		//押した位置
			public Vector2 delta;		//このフレームの移動量
			public InputStatus status;
			public bool isLock;			//ロック中は押下を報告しない
			public bool isSeen;
		}

		private List<Finger> mFingers = new List<Finger>();
		private int mFrame = -1;

		void Update()
		{
			refresh();
		}

		//このフレームの状態を1度だけ作る
		private void refresh()
		{
			// Whichever runs first in a frame, this Update or another script's query, builds the
			// state; every later call that frame returns here.
			if (mFrame == Time.frameCount) { return; }
			mFrame = Time.frameCount;

			//離れた指を消す（ロックも解除）
			mFingers.RemoveAll(f => f.status == InputStatus.up);
			// Fingers that were up last frame are dropped, so up lasts one frame; the cleared flag
			// marks any finger that no source reports below.
			foreach (var f in mFingers) { f.isSeen = false; }

			// Touches win over the mouse. A mouse release with no GetMouseButtonUp this frame
			// leaves finger 0 unseen, so the pass below still turns it up.
			if (Input.touchCount > 0)
			{
				for (int i = 0; i < Input.touchCount; i++)
				{
					Touch t = Input.GetTouch(i);
					InputStatus status = InputStatus.stay;
					if (t.phase == TouchPhase.Began) { status = InputStatus.down; }
					else if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled) { status = InputStatus.up; }
					setFinger(t.fingerId, t.position, status);
				}
			}
			else if (Input.GetMouseButtonDown(0))
			{
				setFinger(0, Input.mousePosition, InputStatus.down);
			}
			else if (Input.GetMouseButton(0))
			{
				setFinger(0, Input.mousePosition, InputStatus.stay);
			}
			else if (Input.GetMouseButtonUp(0))
			{
				setFinger(0, Input.mousePosition, InputStatus.up);
			}

			//見失った指は離れたものとする
			foreach (var f in mFingers)
			{
				if (!f.isSeen)
				{
					f.status = InputStatus.up;
					f.delta = Vector2.zero;
				}
			}
		}

		private void setFinger(int id, Vector2 pos, InputStatus status)
		{
			Finger f = mFingers.Find(x => x.id == id);
			// A new id or a new press restarts the finger: start and position become pos, so this
			// frame's delta is zero and any old lock is cleared.
			if (f == null || status == InputStatus.down)
			{
				if (f == null)
				{
					f = new Finger();
					f.id = id;
					mFingers.Add(f);
				}
				f.start = f.position = pos;
				f.isLock = false;
			}
			// Example: a move from (100,200) to (110,195) gives a delta of (10,-5) in screen
			// pixels.
			f.delta = pos - f.position;
			f.position = pos;
			f.status = status;
			f.isSeen = true;
		}

		private Finger find(int finger)
		{
			refresh();
			if (!isEnabled) { return null; }
			return mFingers.Find(x => x.id == finger);
		}

		//今あるタッチの一覧
		public TapInfo[] getTouches()
		{
			refresh();
			if (!isEnabled) { return new TapInfo[0]; }
			TapInfo[] taps = new TapInfo[mFingers.Count];
			for (int i = 0; i < taps.Length; i++)
			{
				taps[i] = new TapInfo();
				taps[i].position = mFingers[i].position;
				taps[i].fingerID = mFingers[i].id;
			}
			return taps;
		}

		//このフレームで押されたか（ロック中は押されていない扱い）
		public bool isDown(int finger)
		{
			Finger f = find(finger);
			// A lock hides only the press; isUp still reports a locked finger's release.
			return f != null && f.status == InputStatus.down && !f.isLock;
		}

		//このフレームで離されたか
		public bool isUp(int finger)
		{
			Finger f = find(finger);
			return f != null && f.status == InputStatus.up;
		}

		public void setLock(int finger)
		{
			setLock(finger, true);
		}

		public void setLock(int finger, bool lockFlag)
		{
			refresh();
			Finger f = mFingers.Find(x => x.id == finger);
			if (f != null) { f.isLock = lockFlag; }
		}

		//触れている指があるか isIncludeLock : ロック中の指も数える
		public bool isTouch(bool isIncludeLock)
		{
			refresh();
			return isEnabled && mFingers.Exists(f => f.status != InputStatus.up && (isIncludeLock || !f.isLock));
		}

		//このフレームで押された指があるか
		public bool isTouchDown(bool isIncludeLock)
		{
			refresh();
			return isEnabled && mFingers.Exists(f => f.status == InputStatus.down && (isIncludeLock || !f.isLock));
		}

		//このフレームの移動量（スクリーン座標）
		public Vector2 getFrameSwipe(int finger)
		{
			Finger f = find(finger);
			return f != null ? f.delta : Vector2.zero;
		}

		//押した位置から一定以上動いたか
		public bool isFlicked(int finger)
		{
			Finger f = find(finger);
			// Measured from the press point, not per frame: with the default 30, a finger moved
			// from (0,0) to (18,24) is 30 away and counts as flicked.
			return f != null && (f.position - f.start).magnitude >= mFlickLength;
		}

		//コライダー内でこのフレームに押された指のID 無ければDISABLE_ID
		public int getTouchInCollider(Collider2D collider, LayerMask layer, bool isIncludeLock)
		{
			refresh();
			if (!isEnabled) { return DISABLE_ID; }
			foreach (var f in mFingers)
			{
				if (f.status == InputStatus.down && (isIncludeLock || !f.isLock) && isHit(f.position, collider, layer))
				{
					return f.id;
				}
			}
			return DISABLE_ID;
		}

		//指が指定の状態で、コライダー内にあるか
		public bool isTouchInCollider(int finger, InputStatus status, Collider2D collider, LayerMask layer)
		{
			Finger f = find(finger);
			return f != null && f.status == status && isHit(f.position, collider, layer);
		}

		//スクリーン座標をコライダーの奥行きでワールドに直して判定
		private bool isHit(Vector2 screenPos, Collider2D collider, LayerMask layer)
		{
			Camera cam = Camera.main;
			Vector3 pos = screenPos;
			// Always uses Camera.main. The collider's screen depth puts the point on the
			// collider's plane, and the collider must also be on a layer in the mask.
			pos.z = cam.WorldToScreenPoint(collider.transform.position).z;
			Vector2 worldPos = cam.ScreenToWorldPoint(pos);
			return System.Array.IndexOf(Physics2D.OverlapPointAll(worldPos, layer.value), collider) >= 0;
		}
	}
}
