/*
 * Runs a second camera that mirrors the main camera and draws the scene with a replacement shader
 * into a screen-sized RenderTexture, which MaterialIDMap exposes to MaterialIDEdge. Awake creates
 * the texture and copies the main camera, then points this camera at the texture with a
 * transparent black clear. OnPreRender copies the main camera's pose and projection before each
 * render, and FixedUpdate recreates the texture when the screen size changes.
 */
namespace oblera
{
    using UnityEngine;

    /// <summary>
    /// マテリアルIDレンダー
    /// マテリアルIDを書き出したレンダーテクスチャを作成する
    /// </summary>
    [RequireComponent(typeof(Camera))]
    public class MaterialIDRender : MonoBehaviour
    {
        /// <summary>
        /// Returns the texture current at call time, which changes after a resize.
        /// </summary>
        public RenderTexture MaterialIDMap
        {
            get
            {
                return texture;
            }
        }
        [SerializeField]
        private Shader replaceShader;                               // マテリアルID描画用シェーダ
        [SerializeField]
        private RenderTexture texture;                              // マテリアルID書き出し先

        private Camera mainCam;                                     // メインカメラ
        private Camera materialIDCam;                               // マテリアルID書き出し用カメラ
        private Transform mainCamTrans;                             // メインカメラの座標,角度
        private Transform materialIDCamTrans;                       // マテリアルID書き出し用カメラの座標,角度

        //-----------------------------------------------------------
        // 初期化
        //-----------------------------------------------------------
        private void Awake()
        {
            // Matches the screen size and has a 24-bit depth buffer.
            texture = new RenderTexture(Screen.width, Screen.height, 24, RenderTextureFormat.Default);
            texture.enableRandomWrite = false;
            texture.Create();

            mainCam = Camera.main;
            materialIDCam = this.camera;

            // CopyFrom overwrites every camera setting, so the overrides below must come after it.
            materialIDCam.CopyFrom(mainCam);                                // メインカメラの設定をコピー
            mainCamTrans = mainCam.transform;
            materialIDCamTrans = materialIDCam.transform;

            materialIDCam.targetTexture = texture;                          // 描画先をマテリアルID用テクスチャに設定
            materialIDCam.depthTextureMode = DepthTextureMode.None;         // デプステクスチャをオフ
            materialIDCam.clearFlags = CameraClearFlags.Color;              // α値にマテリアルIDを抜いているため、黒でクリアする
            materialIDCam.backgroundColor = new Color(0, 0, 0, 0);          //　背景はマテリアルIDにも使用するため、0にしておく
            // With the MaterialID tag, only objects whose shaders carry that tag are drawn, each
            // with the matching subshader of the replacement shader.
            materialIDCam.SetReplacementShader(replaceShader, "MaterialID");// 描画する際にマテリアルIDを描画するシェーダに設定
        }
        //-----------------------------------------------------------
        // 消去時
        //-----------------------------------------------------------
        private void OnDestroy()
        {
            Destroy(texture);
        }
        //-----------------------------------------------------------
        // 更新
        //-----------------------------------------------------------
        private void FixedUpdate()
        {
            // Checked on physics steps, so a resize is noticed at the next fixed update; the old
            // texture is destroyed before the new one is assigned.
            if (texture.width != Screen.width || texture.height != Screen.height)
            {
                Destroy(texture);
                texture = new RenderTexture(Screen.width, Screen.height, 24, RenderTextureFormat.Default);
                texture.enableRandomWrite = false;
                texture.Create();
                materialIDCam.targetTexture = texture;                      // 描画先をマテリアルID用テクスチャに設定
            }
        }

        /// <summary>
        /// 描画直前
        /// </summary>
        private void OnPreRender()
        {
            UpdateCamera();
        }
        /// <summary>
        /// メインカメラと同じ設定をマテリアルID用カメラも持つ
        /// </summary>
        private void UpdateCamera()
        {
            // CopyFrom ran only once, so the pose, viewport rect, field of view and clip planes
            // are resynced before each render.
            materialIDCamTrans.position = mainCamTrans.position;
            materialIDCamTrans.rotation = mainCamTrans.rotation;
            materialIDCam.rect = mainCam.rect;
            materialIDCam.fieldOfView = mainCam.fieldOfView;
            materialIDCam.nearClipPlane = mainCam.nearClipPlane;
            materialIDCam.farClipPlane = mainCam.farClipPlane;
        }
    }
}
