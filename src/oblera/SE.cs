/*
 * Lists sound effect names as public static strings, grouped by use: the game start cue, one
 * success sound per flower, the failure, countdown and game over cues, and GUI sounds.
 */
using UnityEngine;

namespace oblera
{
    /// <summary>
    /// Has no instance members, so it is used only through its static fields. These are neither
    /// const nor readonly, so any code can reassign one at runtime and change the name every later
    /// reader gets.
    /// </summary>
    public class SE
    {
        public static string Start = "ui_telop_gamestart_w_f_01";                        // スタート時の音
        /// <summary>
        /// The twelve success entries are numbered 1 to 12 in their field names, one per flower.
        /// </summary>
        public static string Success01_Water = "ui_touch_button_water_w_a_01";			// 花１成功
        public static string Success02_Metal = "ui_touch_button_metal_w_a_01";          // 花２成功
        public static string Success03_G = "ui_touch_button_g_my_a_01";                 // 花３成功
        public static string Success04_Sf = "ui_touch_button_sf_my_a_01";               // 花４成功
        public static string Success05_Cat = "ui_touch_button_cat_w_a_01";              // 花５成功
        public static string Success06_Moon = "ui_touch_button_moon_w_a_01";            // 花６成功
        public static string Success07_Ice = "ui_touch_button_ice_my_a_01";             // 花７成功
        public static string Success08_Ethnic = "ui_touch_button_ethnic_w_a_01";        // 花８成功
        public static string Success09_Cowichan = "ui_touch_button_cowichan_w_a_01";    // 花９成功
        public static string Success10_Stone = "ui_touch_button_stone_my_a_01";         // 花１０成功
        public static string Success11_Hawk = "ui_touch_button_hawk_my_a_01";           // 花１１成功
        public static string Success12_Cd = "ui_touch_button_cd_my_a_01";               // 花１２成功

		/// <summary>
		/// These three follow the success set; unlike it, each is a single shared name rather than
		/// one per flower.
		/// </summary>
		public static string Failure = "ui_touch_button_failure_w_a_01";			    // 失敗
		public static string Countdown = "ui_telop_countdown_w_f_01";					// カウントダウン
		public static string GameOver = "ui_telop_gameover_w_e_01";						// ゲームオーバー

        public static string GUIEnter = "ui_touch_enter_w_p_01";			 // GUI:決定
        public static string GUICancel = "ui_touch_cancel_w_j_01";			// GUI:キャンセル
        public static string GUINodeSelect = "ui_touch_select_w_b_01";      // GUI:ノード選択(1~3)
		public static string GUINewNode = "ui_touch_button_new_my_a_01";	// GUI:NewNode
		public static string GUIPopup = "ui_telop_window_popup_my_a_01";
    }
}
