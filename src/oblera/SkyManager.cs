/*
 * Sets the sky shader's top and bottom colours and reads back the bottom one.
 */
using UnityEngine;

namespace oblera {
	public class SkyManager : MonoBehaviour {
		
		// Use this for initialization
		void Start () {
			
		}
		
		// Update is called once per frame
		void Update () {
			
		}
		
		public void SetTopColor(Color Set){
			
			// Renderer.material returns a per-object material instance, so these colours do not
			// affect other objects that share the asset.
			GetComponent<Renderer>().material.SetColor ("_TopColor",Set);
		}
		
		public void SetBottomColor(Color Set){
			
			GetComponent<Renderer>().material.SetColor ("_BottomColor",Set);
		}
		
		public Color GetBottomColor(){
			
			return GetComponent<Renderer>().material.GetColor ("_BottomColor");
			
		}
	}
}
