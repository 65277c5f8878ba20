/*
 * Extends the UI Button so its current selection state can be read as pressed or normal flags or
 * as text, and can be forced back to the normal look. Each frame it calls one of four empty
 * virtual hooks that subclasses override for per-state behaviour.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace oblera
{
	public class ButtonOverride : Button {
		
		/// <summary>
		/// ボタンを押している時かどうか？
		/// </summary>
		public bool isPressed {
			
			get {
				return currentSelectionState == SelectionState.Pressed;
			}
		}
		
		/// <summary>
		/// ボタンを押していない時かどうか？ 
		/// </summary>
		public bool isNormal {
			
			get {
				return currentSelectionState == SelectionState.Normal;
			}
		}
		

		/// <summary>
		/// デバッグ用の現在の選択ステータスを取得
		/// </summary>
		public string ShowState ()
		{
			return currentSelectionState.ToString ();
		}
		
		/// <summary>
		/// ステータスを強制リセット
		/// </summary>
		public void ForcedStateReset ()
		{
			// Skipped for non-interactable buttons, so a disabled button keeps its disabled look.
			// false requests a non-instant transition.
			if (IsInteractable ()) {
				// 選択ステータスを強制リセット
				DoStateTransition (SelectionState.Normal, false);
			}
		}
		
		
		void Update ()
		{
			// Any state without a case falls to default and calls no hook.
			switch (currentSelectionState) {
				
			case SelectionState.Disabled:
				Update_Disinteractable ();
				break;
				
			case SelectionState.Highlighted:
				Update_Highlighted ();
				break;
				
			case SelectionState.Normal:
				Update_Normal ();
				break;
				
			case SelectionState.Pressed:
				Update_Pressed ();
				break;
				
			default:
				break;
			}
		
		}
		
		/// <summary>
		/// Runs every frame while the state is Disabled; it is empty here.
		/// </summary>
		virtual protected void Update_Disinteractable ()
		{
			
		}
		
		virtual protected void Update_Highlighted ()
		{

		}
		
		virtual protected void Update_Normal ()
		{
			
		}
		
		virtual protected void Update_Pressed ()
		{
			
		}
		
	}
}
