// A stand-in for the engine: rendering data (materials, meshes, renderers, sprites, textures) that the game writes and reads back; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum RenderTextureFormat { Default = 7 }
	public enum MeshTopology { Triangles = 0, Lines = 3, Points = 5 }

	public class Shader : Object
	{
		/// <summary>
		/// Unity returns null for a shader name it cannot find, but this stub always returns a new
		/// shader carrying the name.
		/// </summary>
		public static Shader Find( string name ) { return new Shader { name = name }; }
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}
	public class Texture2D : Texture
	{
		public Texture2D( int width, int height ) { this.width = width; this.height = height; }
	}
	public class RenderTexture : Texture
	{
		public bool enableRandomWrite { get; set; }
		public bool IsCreated { get; private set; }
		public RenderTexture( int width, int height, int depth, RenderTextureFormat format ) { this.width = width; this.height = height; }
		/// <summary>
		/// Unity allocates the texture on the GPU, but here Create only sets the flag, and the
		/// constructor ignores the depth and format.
		/// </summary>
		public bool Create() { IsCreated = true; return true; }
	}

	public class Material : Object
	{
		public Shader shader;
		Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();
		Dictionary<string, float> m_Floats = new Dictionary<string, float>();
		Dictionary<string, Texture> m_Textures = new Dictionary<string, Texture>();
		Dictionary<string, Vector2> m_Offsets = new Dictionary<string, Vector2>();

		public Material( Shader shader ) { this.shader = shader; name = shader != null ? shader.name : ""; }
		public Material( Material source ) : this( source.shader )
		{
			name = source.name;
			m_Colors = new Dictionary<string, Color>( source.m_Colors ); m_Floats = new Dictionary<string, float>( source.m_Floats );
			m_Textures = new Dictionary<string, Texture>( source.m_Textures ); m_Offsets = new Dictionary<string, Vector2>( source.m_Offsets );
		}
		public Color color { get { return GetColor( "_Color" ); } set { SetColor( "_Color", value ); } }
		public Color GetColor( string n ) { return m_Colors.TryGetValue( n, out var c ) ? c : Color.white; }
		public void SetColor( string n, Color c ) { m_Colors[n] = c; }
		public float GetFloat( string n ) { return m_Floats.TryGetValue( n, out var f ) ? f : 0f; }
		public void SetFloat( string n, float f ) { m_Floats[n] = f; }
		public void SetTexture( string n, Texture t ) { m_Textures[n] = t; }
		public Vector2 GetTextureOffset( string n ) { return m_Offsets.TryGetValue( n, out var o ) ? o : Vector2.zero; }
		public void SetTextureOffset( string n, Vector2 o ) { m_Offsets[n] = o; }
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public Color[] colors = new Color[0];
		public int[] triangles = new int[0];
		public MeshTopology topology;
		public void Clear() { vertices = new Vector3[0]; uv = new Vector2[0]; colors = new Color[0]; triangles = new int[0]; }
		/// <summary>
		/// Unity computes the bounds and normals from the vertices, but these bodies are empty, so
		/// neither is ever computed.
		/// </summary>
		public void RecalculateBounds() {}
		public void RecalculateNormals() {}
		public void SetIndices( int[] indices, MeshTopology topology, int submesh ) { triangles = indices; this.topology = topology; }
	}

	public sealed class MeshFilter : Component
	{
		public Mesh sharedMesh;
		public Mesh mesh { get { return sharedMesh ?? ( sharedMesh = new Mesh() ); } set { sharedMesh = value; } }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial;
		[System.NonSerialized] bool m_OwnMaterial;
		public int sortingOrder;
		public string sortingLayerName = "Default";
		// The first read makes the renderer's own copy, as in the engine.
		public Material material
		{
			get { if( !m_OwnMaterial && sharedMaterial != null ) { sharedMaterial = new Material( sharedMaterial ); m_OwnMaterial = true; } return sharedMaterial; }
			set { sharedMaterial = value; m_OwnMaterial = true; }
		}
	}
	public sealed class MeshRenderer : Renderer {}

	public sealed class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public sealed class LineRenderer : Renderer
	{
		public Vector3[] m_Positions = new Vector3[0];
		public void SetVertexCount( int count ) { System.Array.Resize( ref m_Positions, count ); }
		public void SetPosition( int index, Vector3 p ) { m_Positions[index] = p; }
	}

	public sealed class Font : Object {}

	public sealed class TextMesh : Component
	{
		public string text = "";
		public Color color = Color.white;
		public Font font;
	}

	public sealed class Sprite : Object
	{
		public Rect rect { get; private set; }
		public Texture2D texture { get; private set; }
		/// <summary>
		/// The pivot argument is ignored, where a Unity sprite keeps it.
		/// </summary>
		public static Sprite Create( Texture2D texture, Rect rect, Vector2 pivot ) { return new Sprite { texture = texture, rect = rect }; }
	}

	public static class Graphics
	{
		/// <summary>
		/// Unity copies the source into the destination through the material, but this body is
		/// empty, so the destination is left unchanged.
		/// </summary>
		public static void Blit( Texture source, RenderTexture dest, Material mat ) {}
	}
}
