/*
 * Drives one node on the achievement page. Awake caches the four named children Node, Mask, Lock
 * and New with their starting sizes. Initialize and LockRate set the mask fill to 1 minus the
 * progress rate, so IsLock stays true until the rate reaches 1. After StartAnimation, and once the
 * node is unlocked, Update scales Node and New along curves until the timer finishes, then plays a
 * sound. Awake must run before Initialize, LockRate or SetSprite, because they use the cached
 * Images.
 */
using UnityEngine;
using UnityEngine.UI;
namespace oblera{
/// <summary>
///     Nodeを表示して実績ページにつける
/// </summary>
public class AchiveNode : MonoBehaviour
{
    /// <summary>
    /// Stays -1 until Initialize assigns the index.
    /// </summary>
    private int m_ID = -1;
    /// <summary>
    /// Set by Initialize from the rate and by LockRate when the rate is exactly 1; Update needs it
    /// true before any animation advances.
    /// </summary>
    private bool m_IsUnLock = false;

    /// <summary>
    /// Cached handles to one child: its RectTransform, its Image, and its sizeDelta from Awake,
    /// which serves as the base for curve scaling.
    /// </summary>
    public struct ChildParam
    {
        public RectTransform    rect;
        public Image            image;
        public Vector2          size;
        public void SetActive( bool acitive ){ rect.gameObject.SetActive( acitive ); }
    }

    private ChildParam  m_NodeObj = default( ChildParam );           //!< 「Node」オブジェクト
    private ChildParam  m_MaskObj = default( ChildParam );           //!< 「Mask」オブジェクト
    private ChildParam  m_LockObj = default( ChildParam );           //!< 「Lock」オブジェクト
    private ChildParam  m_NewObj = default( ChildParam );           //!< 「New」オブジェクト

    private RectTransform   m_RectTransform;

    private bool            m_IsAnimation  = false;     //!< アニメーション再生中？
    [SerializeField][Range(0.0f, 10.0f)][Header("アニメーション時間")]
    private float           m_AnimationTime = 1.0f;     //!< アニメーション時間
    private GameTimer       m_AnimationTimer = new GameTimer();     //!< アニメーション時間

    [SerializeField] [Header("「Node」スケール")]
    private AnimationCurve m_NodeScaleCurve = null;

    [SerializeField] [Header("「New」スケール")]
    private AnimationCurve m_NewScaleCurve = null;

    void Awake()
    {
        m_RectTransform = transform as RectTransform;
        // The as-cast gives null if the child is missing or is not a RectTransform, and the
        // GetComponent on the next line would then throw.
        m_NodeObj.rect  = transform.FindChild( "Node" ) as RectTransform;
        m_NodeObj.image = m_NodeObj.rect.GetComponent<Image>();
        m_NodeObj.size  = m_NodeObj.rect.sizeDelta;
        m_MaskObj.rect  = transform.FindChild( "Mask" ) as RectTransform;
        m_MaskObj.image = m_MaskObj.rect.GetComponent<Image>();
        m_MaskObj.size  = m_MaskObj.rect.sizeDelta;
        m_LockObj.rect  = transform.FindChild( "Lock" ) as RectTransform;
        m_LockObj.image = m_LockObj.rect.GetComponent<Image>();
        m_LockObj.size  = m_LockObj.rect.sizeDelta;
        // Lock and New start hidden; LockRate reveals Lock and StartAnimation reveals New.
        m_LockObj.SetActive( false );
        m_NewObj.rect  = transform.FindChild( "New" ) as RectTransform;
        m_NewObj.image = m_NewObj.rect.GetComponent<Image>();
        m_NewObj.size  = m_NewObj.rect.sizeDelta;
        m_NewObj.SetActive( false );

        // アニメーションタイマーセット
        m_AnimationTimer = new GameTimer( m_AnimationTime );
    }

    void Update()
    {
        // アニメーションが設定されていたら
        if( m_IsAnimation && m_IsUnLock )
        {
            UpdateAnimation();
        }
    }

    /// <summary>
    ///     サイズ比率の設定
    /// </summary>
    public void UpdateSize( float rate )
    {
        m_RectTransform.localScale = Vector3.one * rate;
    }

    /// <summary>
    ///     初期化
    /// </summary>
    public void Initialize( int index, float rate )
    {
        m_ID = index;
        // Example: a rate of 0.25 leaves the mask 0.75 filled and the node locked, while a rate of
        // 1 empties the mask and unlocks it.
        m_IsUnLock = rate >= 1.0f ? true : false;
        m_MaskObj.image.fillAmount = 1.0f - rate;
    }

    public int ID{ get { return m_ID; } }

    /// <summary>
    ///     このノードのロック比率を変更する
    /// </summary>
    public void LockRate( float rate )
    {
        // Only an exact 1.0 unlocks here. Any other call, including a rate of 1 on a node that is
        // already unlocked, hides New.
        if( rate == 1.0f && !m_IsUnLock ){ m_IsUnLock = true; }
        else { m_NewObj.SetActive( false ); }

        m_LockObj.SetActive(!m_IsUnLock);
        m_MaskObj.image.fillAmount = 1.0f - rate;
    }

    /// <summary>
    ///     アニメーションをスタートさせる
    /// </summary>
    public void StartAnimation()
    {
        m_IsAnimation = true;
        m_NewObj.SetActive( true );
    }

    /// <summary>
    ///     アニメーション更新
    /// </summary>
    private void UpdateAnimation()
    {
        // The branches treat update() returning true as the timer having finished.
        if( !m_AnimationTimer.update() )
        {
            float   rate = 0.0f;
            // 「Node」の拡大・収縮
            rate = m_NodeScaleCurve.Evaluate( m_AnimationTimer.mTimeRate );
            m_NodeObj.rect.sizeDelta = m_NodeObj.size * rate;

            // 「New」の拡大・収縮
            rate = m_NewScaleCurve.Evaluate( m_AnimationTimer.mTimeRate );
            m_NewObj.rect.sizeDelta = m_NewObj.size * rate;
        }
        else
        {
            m_IsAnimation = false;
            Sound.Play( SE.GUINewNode );
        }
    }
    /// <summary>
    ///     ロックが残っているならtrue
    /// </summary>
    public bool IsLock(){ return m_MaskObj.image.fillAmount > 0.0f; }

    /// <summary>
    ///     Nodeスプライトを変更する
    /// </summary>
    public void SetSprite( Sprite sprite )
    {
        // Returns quietly if no Node Image has been cached, for example before Awake runs.
        if( m_NodeObj.image == null ){ return; }
        m_NodeObj.image.sprite = sprite;
    }
}
}
