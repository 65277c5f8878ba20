/*
 * Keeps the player's name in PlayerPrefs under PrefKeys.PlayerName and edits it through the
 * InputField on the same object. Start loads the saved name and configures the field; when no name
 * is stored, it first saves m_DefaultText. Whenever the text changes, Update strips every
 * character that is not an ASCII letter or digit, and it tracks whether the keyboard is open, with
 * a short grace period after focus is lost. EndEdit restores an emptied field, runs the
 * achievement and telop checks for a non-default name, and saves the result. Until Start sets
 * m_InputField, Lock and CloseKeyboard do nothing, and IsLock and IsKeyboardOpened return false.
 */
using UnityEngine;
using UnityEngine.UI;

namespace oblera
{
    /// <summary>
    /// The InputField and its Text must share this GameObject, because Start wires this object's
    /// own Text in as the field's textComponent. ExecuteInEditMode makes Start and Update run in
    /// the editor as well, outside Play mode.
    /// </summary>
    [RequireComponent(typeof(InputField))]
    [RequireComponent(typeof(Text))]
    [ExecuteInEditMode]
    public class NameInput : MonoBehaviour
    {
        private InputField m_InputField;

        [SerializeField]
        private bool m_IsDebugLog;

        /// <summary>
        /// True from the frame the field gains focus until the field has stayed unfocused for
        /// m_KeyboardCloseTime seconds.
        /// </summary>
        private bool m_IsKeyboardOpened;
        /// <summary>
        /// Counts down only while the field is unfocused and m_IsKeyboardOpened is still true. It
        /// is refilled to m_KeyboardCloseTime on every frame where the two agree.
        /// </summary>
        private float m_KeyboardCloseTimer;
        private string m_Text = string.Empty;
        /// <summary>
        /// Start copies this into InputField.characterLimit, so a name holds at most 8 characters.
        /// </summary>
        private int m_CharacterLimit = 8;

        [Header("☆おなまえ☆")]
        [SerializeField]
        private string m_DefaultText = "GeneGene";

        private float m_KeyboardCloseTime = 0.2f;

        void Start()
        {
            // 保存しているプレイヤー名を取得
            m_Text = PlayerPrefs.GetString(PrefKeys.PlayerName);

            // プレイヤー名が空文字なら、初期化
            if (m_Text == string.Empty)
            {
                m_Text = m_DefaultText;
                PlayerPrefs.SetString(PrefKeys.PlayerName, m_Text);
            }

            m_InputField = GetComponent<InputField>();
            // Rich text is turned off, so markup typed into a name is shown as plain characters
            // instead of being interpreted.
            m_InputField.textComponent = GetComponent<Text>();
            m_InputField.textComponent.supportRichText = false;
            m_InputField.transition = Selectable.Transition.None;

            // プレイヤー名の更新 : 入力フォーム
            m_InputField.text = m_Text;
            m_InputField.characterLimit = m_CharacterLimit;     // 文字数制限
            m_InputField.contentType = InputField.ContentType.Custom; // 入力文字の制限
            m_InputField.lineType = InputField.LineType.SingleLine; // 入力行数
            m_InputField.inputType = InputField.InputType.Standard; // PCで入力する場合に、入力文字を制限
            m_InputField.keyboardType = TouchScreenKeyboardType.Default;    // 入力デバイス
            m_InputField.characterValidation = InputField.CharacterValidation.None; // 入力文字に単語制限を設ける
        }

        void Update()
        {
            if (m_InputField == null) return;

            // 表示している文字が変わっていたら、プレイヤー名を更新
            if (m_Text != m_InputField.text)
            {
                // 英数字以外は除外
                m_InputField.text = m_Text = UseString(m_InputField.text);
            }

            // At about 60 frames per second, the 0.2 second timer drops below zero on roughly the
            // thirteenth unfocused frame. Regaining focus before then refills the timer and keeps
            // the keyboard counted as open.
            bool isFocused = m_InputField.isFocused;
            // 入力画面とキーボードが開かれているかどうかが一致している場合
            if (isFocused == m_IsKeyboardOpened)
            {
                // 即座にキーボード処理の終了を認める。(閉じている状態を、確実にするため)
                m_KeyboardCloseTimer = m_KeyboardCloseTime; // 1フレームの遅れあり
                // Returning here stops the countdown from running while focus and keyboard state
                // already agree.
                return;
            }

            // 入力画面が編集されたら、キーボードが開かれている
            if (isFocused)
            {
                // キーボード処理開始
                m_IsKeyboardOpened = true;
            }
            else
            {
                // キーボードが閉じる前の処理
                m_KeyboardCloseTimer -= Time.deltaTime;
                // The test is strictly below zero, so the keyboard stays counted as open on the
                // frame the timer reaches exactly zero.
                if (m_KeyboardCloseTimer < 0.0f)
                {
                    // キーボード処理終了
                    m_IsKeyboardOpened = false;
                }
            }
        }

        /// <summary>
        /// 文の編集が終了したときに呼ばれる処理
        /// </summary>
        public void EndEdit()
        {
            // 文字が空なら、元の文字に戻す
            if (m_InputField.text == string.Empty)
            {
                // An emptied field falls back to the last saved name (Start saves the default when
                // there is none); Update has already emptied m_Text.
                m_InputField.text = (m_Text == string.Empty) ? PlayerPrefs.GetString(PrefKeys.PlayerName) : m_Text;
            }

            // 初期名と違えば、称号チェック
            if (m_InputField.text != m_DefaultText)
            {
                // Runs on every EndEdit whose final name differs from m_DefaultText, even when the
                // name itself did not change.
                AchievementManager.I.CheckIn();
                TelopManager.I.PlayTelop();
            }

            // プレイヤー名を保存
            PlayerPrefs.SetString(PrefKeys.PlayerName, m_InputField.text);
        }

        /// <summary>
        /// 文字列を使うかどうか
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        private string UseString(string str)
        {
            // The loop walks a snapshot of the original characters while str shrinks, so removals
            // never shift the loop index.
            char[] useStr = str.ToCharArray();

            for (int i = 0; i < useStr.Length; i++)
            {
                // Only ASCII a-z, A-Z and 0-9 are kept; spaces, symbols, kana and full-width
                // letters are dropped. Example: "Ab c_9!" becomes "Abc9".
                if (('a' <= useStr[i] && 'z' >= useStr[i]) ||
                    ('A' <= useStr[i] && 'Z' >= useStr[i]) ||
                    ('0' <= useStr[i] && '9' >= useStr[i]))
                    continue;

                // Replace removes every occurrence at once. When a repeated character comes up
                // again later in the snapshot, it is already gone and the call changes nothing.
                str = str.Replace(useStr[i].ToString(), string.Empty);
            }

            return str;
        }

        /// <summary>
        /// プレイヤー名の編集を不可能にするか
        /// </summary>
        /// <param name="isLock"></param>
        public void Lock(bool isLock)
        {
            // Unity's implicit object check is false before Start has run and after the field is
            // destroyed.
            if (!m_InputField)
                return;

            if (isLock && IsKeyboardOpened())
            {
                // Deactivating the field ends editing before it becomes non-interactable.
                // m_IsKeyboardOpened itself only clears after Update's grace period.
                CloseKeyboard();
            }
            m_InputField.interactable = !isLock;
        }

        /// <summary>
        /// プレイヤー名の編集が不可能かどうか
        /// </summary>
        /// <returns></returns>
        public bool IsLock()
        {
            if (!m_InputField)
                return false;

            return !m_InputField.interactable;
        }

        /// <summary>
        /// キーボードが開かれているか
        /// </summary>
        /// <returns></returns>
        public bool IsKeyboardOpened()
        {
            if (!m_InputField)
                return false;

            return m_IsKeyboardOpened;
        }

        /// <summary>
        /// キーボードを閉じさせる
        /// </summary>
        public void CloseKeyboard()
        {
            if (!m_InputField)
                return;

            m_InputField.DeactivateInputField();
        }
    }
}
