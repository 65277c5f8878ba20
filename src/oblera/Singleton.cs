using UnityEngine;

namespace oblera
{
	public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
	{
		// インスタンス
		private static T instance;
		
		public Singleton() {}

		public static T I {
			get {
				// まだ生成されていない
				if( instance == null ){

					// このクラスの型を持ったインスタンスを探し、取得する
					instance = (T)FindObjectOfType(typeof (T));
					
					if( instance == null ){
						// 見つからなかったエラーん
						Debug.LogError(
							"Singleton.cs I : " 
								+ typeof (T) 
								+ " doesn't exist in Scene:" 
								+ Application.loadedLevelName+"."
							);
					}
				}
				// インスタンスがあればそれを返す
				return instance;
			}
		}
	}
}
