/*
 * Builds a one-unit square mesh in the local XY plane and draws it in sprite mode, turned toward a
 * camera each frame. Awake creates the mesh components, vertices, vertex colors, triangles and
 * material. LateUpdate picks a camera, keeps a TPSpriteCamera record for it and passes that record
 * to the accessor for the rotation. BeforeRecycle stops that record's updates for this object.
 */
using UnityEngine;

public class TPSprite : TPObjectSuper
{
    public Camera viewCamera;
    public Material material;
    public Vector2 LeftDownUV = new Vector2 (0.0f, 0.0f);
    public Vector2 RightUpUV = new Vector2 (1.0f, 1.0f);
    public Color initColor = Color.white;
    protected TPSpriteCamera CameraData;
    protected MeshFilter meshFilter;
    protected MeshRenderer meshRenderer;
    protected Mesh mesh;
    TPObjectAccessory Accessor;

    public override void FaceToDir(bool b)
    {
        // Dummy function!
        // Sprite doesn't need flip, just keep it's 2D look.
    }
    
    // Use this for initialization
    public void Awake () {

        thisTransform = this.transform;
        this.Accessor = GetAccessor(this);
        this.Accessor.SpriteMode = TPSpriteMode.SPRITE;
        this.meshFilter = (MeshFilter)this.gameObject.AddComponent( "MeshFilter" );
        this.meshRenderer = (MeshRenderer)gameObject.AddComponent( "MeshRenderer" );

        this.meshRenderer.receiveShadows = false;
        this.meshRenderer.castShadows = false;
        this.mesh = this.meshFilter.mesh;
        // Vertices come before the color and triangle arrays, which must match their count; the
        // UVs set later put LeftDownUV at (+x,-y), so U runs opposite to local x.
        this.mesh.vertices = new Vector3[ 4 ] {
            new Vector3( 0.5f, -0.5f, 0.0f ),
            new Vector3( 0.5f, 0.5f, 0.0f ),
            new Vector3( -0.5f, -0.5f, 0.0f ),
            new Vector3( -0.5f, 0.5f, 0.0f )
        };
        this.Accessor._UpdateVariableColorFrom( this.initColor );
        this.SetSpriteColor( this.initColor );

        this.mesh.triangles = new int[ 6 ] {
            0, 1, 2,
            2, 1, 3
        };

        // Assigns the material field and the UV corners; call it again after changing either.
        UpdateMaterialAndUV();

        base.TPObjectAwake();
    }
    public override void SetSpriteColor(Color c)
    {
        this.mesh.colors = new Color[ 4 ] {
            c, c, c, c
        };
    }
    public override void BeforeRecycle()
    {
        if(this.CameraData != null)
        {
            this.CameraData.AbortUpdate(this.gameObject);
        }
    }
    public void UpdateMaterialAndUV()
    {
        Vector2[] uv = new Vector2[]{LeftDownUV, new Vector2 (LeftDownUV.x,
                RightUpUV.y), new Vector2 (RightUpUV.x, LeftDownUV.y), RightUpUV};

        this.meshRenderer.renderer.material = material;
        this.mesh.uv = uv;
    }
    void LateUpdate()
    {
        // With no camera assigned it falls back to the main camera; with neither, the frame is
        // skipped.
        if(this.viewCamera == null)
        {
            if(Camera.main == null)
            {
                return;
            }
            this.viewCamera = Camera.main;
        }
        if(this.CameraData == null)
        {
            this.CameraData = TPSpriteCamera.NewData(this.viewCamera, gameObject);
        }
        else
        {
            // Update's return value replaces the stored record, so the next frame uses whatever
            // record it hands back.
            this.CameraData = this.CameraData.Update(this.viewCamera, gameObject);
        }
        this.Accessor._UpdateSpriteRotation(CameraData);
    }
}
