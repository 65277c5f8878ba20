/*
 * Pushes a sorting layer name and an order-in-layer onto every Renderer on the same object, on
 * Awake and again on each inspector change, so it also works in edit mode. Each property setter
 * stores the value in its serialized field and then copies it to the renderers.
 */
using UnityEngine;

/**
 * コンポーネントの優先度を変更するクラス.
 * 同じオブジェクトにコンポーネントとして所属させて使用する.
 */
[RequireComponent(typeof(Renderer))]
[ExecuteInEditMode]
public class SortingLayer : MonoBehaviour
{
    [SerializeField]
    private int m_OrderInLayer;

	private Renderer m_Renderer;

	[SerializeField, SortingLayer]
    private string m_LayerName = "Default";

    /** 生成時の処理 */
    void Awake()
    {
		LayerName = m_LayerName;
		OrderInLayer = m_OrderInLayer;
    }

    /** インスペクタで値を変更するたび */
    void OnValidate()
    {
        LayerName = m_LayerName;
		OrderInLayer = m_OrderInLayer;
    }

	/** プロパティ - レイヤー名 */
	public string LayerName
	{
		get
		{
			return this.m_LayerName;
		}
		set
		{
			this.m_LayerName = value;
			// GetComponents is used, not a single GetComponent, so an object carrying several
			// renderers sorts them all alike.
			var rendList = GetComponents<Renderer>();
			foreach(var r in rendList)
			{
				r.sortingLayerName = this.m_LayerName;
			}
		}
	}
	/** プロパティ - レイヤー内優先度 */
	public int OrderInLayer
	{
		get
		{
			return this.m_OrderInLayer;
		}
		set
		{
			this.m_OrderInLayer = value;
			var rendList = GetComponents<Renderer>();
			foreach(var r in rendList)
			{
				r.sortingOrder = this.m_OrderInLayer;
			}
		}
	}
}
