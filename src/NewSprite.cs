/*
 * Draws a texture on a quad mesh sized in texture pixels times a per-axis scale. Changing the
 * texture or a scale rebuilds the mesh when autoRefresh is set. In pixel-perfect mode the sprite
 * takes over scaling from its UI component and resizes on each PinchZoom camera change. It leaves
 * that event when destroyed.
 */
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
[RequireComponent(typeof(MeshFilter))]
public class NewSprite : MonoBehaviour
{	
	[SerializeField]
	private	Texture2D		_tex = null;
	public Texture2D tex
	{
		get { return _tex; }
		set { _tex = value; setTexture( _tex ); }
	}
	
	public bool pixelPerfect = false;
	
	// Sprite size in pixel unit size
	public float	width	{ get { return _tex.width; } }
	public float	height  { get { return _tex.height; } }
	
	// Width and Height Scale
	[SerializeField]
	float _scaleX = 1.0f;
	public float scaleX { get { return _scaleX; } set {_scaleX = value; if ( autoRefresh ) refresh(); } }
	
	[SerializeField]
	float _scaleY = 1.0f;	
	public float scaleY { get { return _scaleY; } set {_scaleY = value; if ( autoRefresh ) refresh(); }}
	
	public bool					autoRefresh = true;
	
	// The quad's mesh, built once and refilled on each refresh.
	Mesh mesh;
	
	void Start()
	{
		if ( _tex )
			refresh();
		
		if ( pixelPerfect == true )
		{
			UI ui = GetComponent<UI>();
			ui.autoScale = false;
			
			Singleton<PinchZoom>.instance.onCameraChange += onCameraChange;
					
			onCameraChange();
		}
	}
	
	void OnDestroy()
	{
		// A pixel-perfect sprite leaves the camera-change event; at a scene change PinchZoom may
		// be gone first.
		if ( pixelPerfect == true && Singleton<PinchZoom>.instance != null )
			Singleton<PinchZoom>.instance.onCameraChange -= onCameraChange;
	}
	
	void onCameraChange()
	{
		UI ui = GetComponent<UI>();
		if ( ui != null )
		{			
			ui.refreshUI();
			
			// Each scale setter triggers its own refresh when autoRefresh is on, so the mesh is
			// rebuilt twice here.
			this.scaleX = StageManager.getScreenScale() * ui.scaleX;
			this.scaleY = StageManager.getScreenScale() * ui.scaleY;
		}
	}
	
	public void refresh()
	{		
		MeshFilter filter = GetComponent<MeshFilter>();
		
		if (_tex != null)
		{
			if ( mesh == null )
				mesh = new Mesh();
			
			// A 64x32 texture at scale 2 gives corners at x = ±64 and y = ±32, centred on the
			// object's origin.
			var w = _tex.width * scaleX;
			var h = _tex.height * scaleY;
						
			var vertices = new Vector3[4];
				vertices[0].Set( -w/2f, -h/2f, 0.0f );
				vertices[1].Set( -w/2f, h/2f, 0.0f );
				vertices[2].Set( w/2f, h/2f, 0.0f );
				vertices[3].Set( w/2f, -h/2f, 0.0f ); 
			
			mesh.vertices = vertices;
			
			// Triangle list
			int[] triList = new int[6];
			
				// The two triangles share the 0–2 diagonal, with corners running bottom-left,
				// top-left, top-right, bottom-right.
				triList[0] = 0;
				triList[1] = 1;
				triList[2] = 2;
				
				triList[3] = 0;
				triList[4] = 2;
				triList[5] = 3;
			
			// Mesh triangles
			mesh.triangles = triList;
			
			var uvs = new Vector2[4];
				// Each UV matches its vertex's corner, so the whole texture fills the quad once.
				uvs[0].Set( 0.0f, 0.0f );
				uvs[1].Set( 0.0f, 1.0f );
				uvs[2].Set( 1.0f, 1.0f );
				uvs[3].Set( 1.0f, 0.0f );
			
			mesh.uv = uvs;
			
			mesh.RecalculateNormals();
			
			filter.mesh = mesh;
		}
		else
		{
			filter.mesh = null;
		}
	}
	
	public void setTexture( Texture2D texture )
	{	
		// Reading renderer.material gives this renderer its own material instance, so other
		// objects that share the material keep their texture.
		renderer.material.mainTexture = texture;
		_tex = texture;
		
		if ( autoRefresh )
			refresh();
	}
}
