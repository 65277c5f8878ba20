/*
 * Declares the severity levels, from Log to Exeption, that callers pass to AddMessage.
 */
using UnityEngine;

namespace oblera
{
	public class DebugManager : Singleton<DebugManager>
	{
		/// <summary>
		/// 通知メッセージのタイプ
		/// </summary>
		public enum NoticeType
		{
			Log = 0,
			Notice,
			Warning,
			Error,
			Exeption,
		}

		public void AddMessage( NoticeType type, string message )
		{
		}
	}
}
