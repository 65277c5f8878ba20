/*
 * Holds the current background type for other code to set and read through SetBGType and
 * GetBGType; Start sets it to WAVE.
 */
using UnityEngine;

namespace oblera
{
	public class BGManager : MonoBehaviour {

		[SerializeField]
		[Header("波")]
		private GameObject m_Wave;
		[SerializeField]
		[Header("ライン")]
		private GameObject m_NoiseLine;

		private BGType m_NowBGType;			// 背景のタイプ

		// Use this for initialization
		void Start ()
		{
			// Before Start runs, the field holds default(BGType), which is WAVE only if WAVE is
			// that enum's zero value.
			m_NowBGType = BGType.WAVE;
		}
	    
		// Update is called once per frame
		void Update ()
		{
		}

		public void BGChange(GeneGenerator.DIRECTION SetDir)
		{
		}

	    ///=========================================================================
	    /// 背景タイプセット
	    ///=========================================================================
		public void SetBGType(BGType Set)
		{
	        m_NowBGType = Set;
		}
	    ///=========================================================================
	    /// 背景タイプゲット
	    ///=========================================================================
		public BGType GetBGType()
		{
	        return m_NowBGType;
		}
	}
}
