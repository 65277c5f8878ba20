// A stand-in for the engine: cameras with a real perspective projection; nothing is drawn.
using System.Linq;

namespace UnityEngine
{
	public enum CameraClearFlags { Skybox = 1, Color = 2, Depth = 3, Nothing = 4 }
	public enum DepthTextureMode { None = 0, Depth = 1 }

	public sealed class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;
		public bool orthographic;
		public float orthographicSize = 5f;
		public Color backgroundColor = new Color( 0.19f, 0.3f, 0.47f, 0f );
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public DepthTextureMode depthTextureMode;
		public RenderTexture targetTexture;
		public Rect rect = new Rect( 0, 0, 1, 1 );
		public float depth;
		internal Shader m_ReplacementShader;

		// The enabled, active camera tagged MainCamera.
		public static Camera main { get { return FindObjectsOfType<Camera>().FirstOrDefault( c => c.enabled && c.CompareMainTag() ); } }
		bool CompareMainTag() { return gameObject.tag == "MainCamera"; }

		float Aspect { get { return (float)Screen.width * rect.width / ( Screen.height * rect.height ); } }
		float HalfHeight( float z ) { return orthographic ? orthographicSize : z * Mathf.Tan( fieldOfView * 0.5f * Mathf.Deg2Rad ); }

		public Vector3 WorldToViewportPoint( Vector3 p )
		{
			var v = Quaternion.Inverse( transform.rotation ) * ( p - transform.position );
			float h = HalfHeight( v.z ), w = h * Aspect;
			return new Vector3( ( v.x / w + 1f ) * 0.5f, ( v.y / h + 1f ) * 0.5f, v.z );
		}
		public Vector3 ViewportToWorldPoint( Vector3 p )
		{
			float h = HalfHeight( p.z ), w = h * Aspect;
			var v = new Vector3( ( p.x * 2f - 1f ) * w, ( p.y * 2f - 1f ) * h, p.z );
			return transform.position + transform.rotation * v;
		}
		public Vector3 WorldToScreenPoint( Vector3 p )
		{
			var v = WorldToViewportPoint( p );
			return new Vector3( ( rect.x + v.x * rect.width ) * Screen.width, ( rect.y + v.y * rect.height ) * Screen.height, v.z );
		}
		public Vector3 ScreenToWorldPoint( Vector3 p )
		{
			return ViewportToWorldPoint( new Vector3( ( p.x / Screen.width - rect.x ) / rect.width, ( p.y / Screen.height - rect.y ) / rect.height, p.z ) );
		}

		public void CopyFrom( Camera other )
		{
			fieldOfView = other.fieldOfView; nearClipPlane = other.nearClipPlane; farClipPlane = other.farClipPlane;
			orthographic = other.orthographic; orthographicSize = other.orthographicSize; backgroundColor = other.backgroundColor;
			clearFlags = other.clearFlags; rect = other.rect; depth = other.depth;
			transform.position = other.transform.position; transform.rotation = other.transform.rotation;
		}
		/// <summary>
		/// The tag is ignored and the shader is only stored, unlike Unity, where the tag picks
		/// which subshader of the replacement each object draws with.
		/// </summary>
		public void SetReplacementShader( Shader shader, string tag ) { m_ReplacementShader = shader; }
	}
}
