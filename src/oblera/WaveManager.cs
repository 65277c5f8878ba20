/*
 * Moves this object up or down in timed steps while keeping its local y between two inspector
 * limits. SetMoveDir starts a step of m_MoveSize over m_MoveTime seconds. Update applies the
 * resulting velocity while the timer runs and clamps y at the limits. ResetPos glides back to y =
 * 0 over the same time.
 */
using UnityEngine;

namespace oblera {
	public class WaveManager : Singleton<WaveManager> {

		[Header("座標上限")]
		[SerializeField]
		private float m_TopLimitPos;		// 座標上限.
		
		[Header("座標下限")]
		[SerializeField]
		private float m_BottomLimitPos;     // 座標下限.
		
		[Header("一回の移動時間")]
		[SerializeField]
		private float m_MoveTime;                // 一回の移動時間
		
		[Header("一回の移動量")]
		[SerializeField]
		private float m_MoveSize;                // 一回の移動量
		
		// この波に適応する移動方向.
		private Vector3 m_MoveVec = Vector3.zero;
		
		// 動き始めてからの経過時間記録.
		private float m_ActiveTimer;
		
		// 動いている間のベクトル量.
		private Vector3 m_MoveValue = Vector3.zero;

		public WaveManager(){}
		
		void Awake() {
			// Duplicates destroy their own GameObject, so only the instance found by Singleton.I
			// remains.
			if (this != Singleton<WaveManager>.I) {
				Debug.Log ("WaveManager.cs Awake() : WaveManager is already instantiated.");
				Destroy (this.gameObject);
				return;
			}
		}
		
		// Use this for initialization
		void Start () {
			m_MoveValue = Vector3.zero;
			m_MoveVec = Vector3.zero;
		}
		
		// Update is called once per frame
		void Update () {
			if (m_ActiveTimer > 0.0f) {
				m_ActiveTimer -= Time.deltaTime;
				transform.localPosition += m_MoveValue * Time.deltaTime;
			}
			
			// 限界で補正あり.
			Vector3 pos = transform.localPosition;
			// Reaching either limit snaps y to that limit and cancels the current step.
			if (transform.localPosition.y > m_TopLimitPos) {
				transform.localPosition = new Vector3 (pos.x, m_TopLimitPos, pos.z);
				m_ActiveTimer = 0.0f;
				m_MoveValue = Vector3.zero;
			} else if (transform.localPosition.y < m_BottomLimitPos) {
				transform.localPosition = new Vector3 (pos.x, m_BottomLimitPos, pos.z);
				m_ActiveTimer = 0.0f;
				m_MoveValue = Vector3.zero;
			}

		}
		
		public void SetMoveDir(GeneGenerator.DIRECTION SetDir){
			switch (SetDir) {
			// The mapping is reversed: UP moves the object down and DOWN moves it up.
			case GeneGenerator.DIRECTION.UP:
				m_MoveVec = Vector3.down;
				HeightMove();
				break;
				
			case GeneGenerator.DIRECTION.DOWN:
				m_MoveVec = Vector3.up;
				HeightMove();
				break;
				
			default:
				m_MoveVec = Vector3.zero;
				// Any other direction stops the step by zeroing the timer, while m_MoveValue keeps
				// its last velocity.
				m_ActiveTimer = 0.0f;
				break;
			}
		}
		
		// y軸移動.
		private void HeightMove () {
			// For example, a size of 2 over a time of 0.5 gives 4 units per second, so the step
			// covers about m_MoveSize unless a limit cuts it short.
			m_MoveValue = m_MoveVec * (m_MoveSize/m_MoveTime);
			m_ActiveTimer = m_MoveTime;
		}

		// y=0に戻る動き(パワーアップの開始位置の為).
		public void ResetPos() {
			Debug.Log ("Reset");
			if (transform.localPosition.y > 0) {
				m_MoveVec = Vector3.down;
			} else {
				m_MoveVec = Vector3.up;
			}
			m_MoveValue = m_MoveVec * ( Mathf.Abs(transform.localPosition.y) / m_MoveTime);
			m_ActiveTimer = m_MoveTime;
		}

	}
}
