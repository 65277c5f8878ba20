/*
 * Image effect on a camera that draws edges from a material-ID texture. Awake checks for a Camera
 * on this object, the ID camera with its MaterialIDRender, and the edge shader, and it removes the
 * component if any of these is missing; otherwise it builds the material. Each frame OnRenderImage
 * copies the current settings and the ID texture into the material and blits the frame through it,
 * and SetLineSize and SetColor change the settings at runtime.
 */
namespace oblera
{
    using UnityEngine;

    public class MaterialIDEdge : MonoBehaviour
    {
        [SerializeField]
        private Shader materialEdgeShader;                          // マテリアルID用のエッジ検出シェーダ
        [SerializeField]
        private Transform materialIDCamera;                         // マテリアルID取得用のカメラ

        [SerializeField]
        private bool isShowEdge;                                    //　エッジを表示するか

        [SerializeField]
        private Color lineColor = Color.black;                      // エッジの色
        [SerializeField, Range(0.0001f, 1.0f)]
        private float threshold = 0.01f;                            // シーン内影を取る閾値
        [SerializeField, Range(1.0f, 10.0f)]
        private float amountMagnification = 1.0f;                   // エッジ表現する際の影差分の強調度
        [SerializeField, Range(0.0f, 10.0f)]
        private float lineSize = 1.0f;                              // エッジの大きさ

        private Material shaderMat;                                 // シェーダに渡すマテリアル
        private MaterialIDRender materialIdRender;                  // マテリアルID算出マテリアル

        //-----------------------------------------------------------
        // 初期化
        //-----------------------------------------------------------
        private void Awake()
        {
            // Uses the legacy camera shortcut, which is null when this object has no Camera.
            if (this.camera == null)
            {
                Debug.Log("カメラコンポーネントが存在しません。");
                // Destroy removes only this component, and the return skips the remaining checks.
                Destroy(this);
                return;
            }
            if (materialIDCamera == null)
            {
                Debug.Log("マテリアルIDカメラが存在しません。");
                Destroy(this);
                return;
            }
            materialIdRender = materialIDCamera.GetComponent<MaterialIDRender>();
            if (materialIdRender == null)
            {
                Debug.Log("マテリアルIDレンダーが存在しません。");
                Destroy(this);
                return;
            }
            if (materialEdgeShader)
            {
                // The material is owned by this component and freed in OnDestroy.
                shaderMat = new Material(materialEdgeShader);
            }
            else
            {
                // No material can be made, so the component goes as when the render is missing.
                Debug.Log("マテリアルIDエッジシェーダが存在しません。");
                Destroy(this);
            }
        }

        //-----------------------------------------------------------
        // 消去時
        //-----------------------------------------------------------
        private void OnDestroy()
        {
            DestroyImmediate(shaderMat);
        }

        //-----------------------------------------------------------
        // エッジの描画
        //-----------------------------------------------------------
        [ImageEffectOpaque]
        private void OnRenderImage(RenderTexture src, RenderTexture dest)
        {
            // ImageEffectOpaque makes this run after opaque geometry and before transparent
            // objects. MaterialIDMap is read each frame, so a texture recreated on resize is
            // picked up.
            shaderMat.SetTexture("_MaterialIDMap", materialIdRender.MaterialIDMap);     // マテリアルID用のテクスチャ設定
            shaderMat.SetColor("_LineColor", lineColor);                                // カラー設定
            shaderMat.SetFloat("_LineSize", lineSize);                                  // エッジの大きさ
            shaderMat.SetFloat("_Threshold", threshold);                                // 差分強調用の閾値設定
            shaderMat.SetFloat("_AmountMagnification", amountMagnification);            // 影差分の増幅率
            // The shader takes the flag as a float: 1 draws edges and 0 does not.
            if (isShowEdge)
            {
                shaderMat.SetFloat("_IsShowEdge", 1f);                                    // エッジを表示する
            }
            else
            {
                shaderMat.SetFloat("_IsShowEdge", 0f);                                    // エッジを表示しない
            }

            // The source passes through the material into the destination.
            Graphics.Blit(src, dest, shaderMat);                                        // 描画
        }
        //-----------------------------------------------------------
        // ラインサイズ設定
        //-----------------------------------------------------------
        public void SetLineSize(float Set)
        {
            // Not clamped here, because the Range limits apply only in the inspector.
            lineSize = Set;
        }
        //-----------------------------------------------------------
        // 色の設定
        //-----------------------------------------------------------
        public void SetColor(Color Set)
        {
            lineColor = Set;
        }

        public Color GetColor()
        {
            // Returns the current edge colour, including any value set through SetColor.
            return lineColor;
        }
    }
}
