using UnityEngine;

/// <summary>
/// Classe per i laser Sprite di TPObject
/// </summary>
public class TPLaser : TPObjectSuper
{
	/// <summary>
	/// Materiale dell'oggetto corrente, la Shader deve gestire vertex ccolor
	/// </summary>
	public Material material;
	/// <summary>
	/// Camera usata per l'orientatemtno, se non specificato viene prevalutata a Camera.main
	/// </summary>
	public Camera viewCamera;
	/// <summary>
	/// Uv dell'angolo del rettangolo della mesh in basso a sinistra
	/// </summary>
	public Vector2 LeftDownUV = new Vector2(0, 0);
	/// <summary>
	/// Uv dell'angolo del rettangolo della mesh in alto a destra
	/// </summary>
	public Vector2 RightUpUV = new Vector2(1, 1);
	/// <summary>
	/// Colore iniziale
	/// </summary>
	public Color initColor = Color.white;
	/// <summary>
	/// Larghezza del laser sprite
	/// </summary>
	public float laserWidth = 1f;
	/// <summary>
	/// Lunghezza del laser sprite
	/// </summary>
	public float laserLength = 1f;
	
	/// <summary>
	/// Dati statici per varie funzioni di Sprite
	/// </summary>
	protected TPSpriteCamera CameraData;
	
	protected MeshFilter meshFilter;
	protected MeshRenderer meshRenderer;
	protected Mesh mesh;
	protected Vector3[] Vertices;
	TPObjectAccessory Accessor;
	/// <summary>
	/// Setta this.transform e crea la mesh per renderizzare il materiale
	/// </summary>
	public void Awake()
	{
		thisTransform = transform;
		Accessor = GetAccessor(this);
		// The mode is set before the mesh is built, so later colour and rotation updates treat
		// this object as a laser.
		Accessor.SpriteMode = TPSpriteMode.LASER;
		
		// Awake adds a new MeshFilter and MeshRenderer each time it runs, so the prefab must not
		// already contain them.
		meshFilter = (MeshFilter)gameObject.AddComponent("MeshFilter");
		meshRenderer = (MeshRenderer)gameObject.AddComponent("MeshRenderer");
		
		meshRenderer.receiveShadows = false;
		meshRenderer.castShadows = false;
		mesh = meshFilter.mesh;
		// A unit quad centred on the origin. LateUpdate rewrites these vertices every frame to
		// match the laser's width and length.
		Vertices = new Vector3[4] {
			new Vector3(   0.5f, -0.5f,   0),
			new Vector3(   0.5f,  0.5f,  0),
			new Vector3(  -0.5f, -0.5f,  0),
			new Vector3(  -0.5f,  0.5f,  0)
		};
		mesh.vertices = Vertices;
		// The accessor's colour and the mesh vertex colours start equal. The shader must use
		// vertex colours for this to show.
		Accessor._UpdateVariableColorFrom(initColor);
		SetSpriteColor(initColor);
		// Two triangles, (0,1,2) and (2,1,3), share the 1–2 diagonal. The order matches the UV
		// corners set in UpdateMaterialAndUV.
		mesh.triangles = new int[6] {0, 1, 2, 2, 1, 3};
		UpdateMaterialAndUV();
		TPObjectAwake();
	}
	public override void SetSpriteColor(Color c)
	{
		// One colour is assigned per vertex, and the array length must equal the vertex count,
		// which is 4.
		mesh.colors = new Color[4] {c, c, c, c};
	}
	/// <summary>
	/// Fatto automatico, CameraData si resetta.
	/// </summary>
	public override void BeforeRecycle()
	{
		if( CameraData != null ){
			CameraData.AbortUpdate(gameObject);
		}
		// Vertices is cleared when the object is recycled, so any code that reuses the object must
		// supply a new array.
		Vertices = null;
	}
	/// <summary>
	/// Aggiorna UV su mesh, e aggiorna il materiale MeshRenderer.
	/// </summary>
	public void UpdateMaterialAndUV()
	{
		// UV order matches the vertex order that LateUpdate builds: vertices 0 and 1, at the start
		// of the beam, take the left U, and vertices 2 and 3, at its end, the right U.
		Vector2[] uv = new Vector2[4] {
			LeftDownUV,
			new Vector2( LeftDownUV.x, RightUpUV.y ),
			new Vector2( RightUpUV.x, LeftDownUV.y ),
			RightUpUV
		};
		meshRenderer.renderer.material = material;
		mesh.uv = uv;
	}

	/// <summary>
	/// Qui avviene la magia dello Sprite, la mesh rotea in vari modi a seconda dell'oggetto Sprite
	/// </summary>
	void LateUpdate()
	{
		// Se non c'è nessuna camera, non può orientarsi
		if( viewCamera == null ){
			if( Camera.main == null ){
				return;
			}
			viewCamera = Camera.main;
		}
		// aggiorna camera, ecc.
		if( CameraData == null ){
			// Sprite camera data is created lazily on the first frame that has a camera, then
			// refreshed each frame.
			CameraData = TPSpriteCamera.NewData( viewCamera, gameObject );
		}else{
			CameraData = CameraData.Update( viewCamera, gameObject );
		}
		
		Accessor._UpdateLaserRotationVertices( CameraData, ref Vertices, laserWidth, laserLength );
		// The vertices must be reassigned to the mesh, or the rebuilt geometry is not shown.
		mesh.vertices = Vertices;
	}
}
