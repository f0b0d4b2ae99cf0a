/*
 * Builds a one-unit square mesh in the local XZ plane at y = 0 and draws it with an assigned
 * material, in plane sprite mode. Awake adds the mesh components, sets vertices, color, UVs and
 * triangles, then calls the base setup; UpdateMaterialAndUV reapplies the material and UV corners
 * later.
 */
using UnityEngine;

public class TPPlane : TPObjectSuper
{
    public Material material;
    public bool bUseMaterialColor;
    public Vector2 LeftDownUV = new Vector2 (0.0f, 0.0f);
    public Vector2 RightUpUV = new Vector2 (1.0f, 1.0f);
    public Color initColor = Color.white;
    protected MeshFilter meshFilter;
    protected MeshRenderer meshRenderer;
    protected Mesh mesh;
    TPObjectAccessory Accessor;

    // Use this for initialization
    public void Awake () {
        this.thisTransform = this.transform;
        // Corner order matches the vertices below: (-x,-z) gets LeftDownUV and (+x,+z) gets
        // RightUpUV, so U follows local x and V follows local z.
        Vector2[] uv = new Vector2[]{LeftDownUV, new Vector2 (LeftDownUV.x,
                RightUpUV.y), new Vector2 (RightUpUV.x, LeftDownUV.y), RightUpUV};

        this.Accessor = GetAccessor(this);
        this.Accessor.SpriteMode = TPSpriteMode.PLANE;

        this.meshFilter = (MeshFilter)this.gameObject.AddComponent( "MeshFilter" );
        this.meshRenderer = (MeshRenderer)gameObject.AddComponent( "MeshRenderer" );

        this.SetMaterial(material);

        this.meshRenderer.receiveShadows = false;
        this.meshRenderer.castShadows = false;
        this.mesh = this.meshFilter.mesh;
        // Vertices must exist before SetSpriteColor and the triangle list, since Unity rejects
        // color arrays or indices that don't match the vertex count.
        this.mesh.vertices = new Vector3[ 4 ] {
            new Vector3( -0.5f, 0.0f, -0.5f ),
            new Vector3( -0.5f, 0.0f, 0.5f ),
            new Vector3( 0.5f, 0.0f, -0.5f ),
            new Vector3( 0.5f, 0.0f, 0.5f )
        };

        SyncToRealPos();
        SyncToRealRotate();
        SyncToRealScale();

        // The starting color comes from the material's own color or from initColor, and goes both
        // to the accessor and to the material or vertex colors.
        if(bUseMaterialColor)
        {
            this.Accessor._UpdateVariableColorFrom( this.material.color );
            this.SetSpriteColor( this.material.color );
        }
        else
        {
            this.Accessor._UpdateVariableColorFrom( this.initColor );
            this.SetSpriteColor( this.initColor );
        }
        this.mesh.uv = uv;

        this.mesh.triangles = new int[ 6 ] {
            0, 1, 2,
            2, 1, 3
        };

        base.TPObjectAwake();
    }
    public override void SetSpriteColor(Color c)
    {
        if(this.bUseMaterialColor)
        {
            this.meshRenderer.renderer.material.color = c;
        }
        else
        {
            this.mesh.colors = new Color[ 4 ] {
                c, c, c, c
            };
        }
    }
    public override void SetMaterial (Material newMaterial)
    {
        this.meshRenderer.renderer.material = newMaterial;
    }
    /// <summary>
    /// Call after Awake, once material or the UV corners have changed; it relies on the mesh and
    /// renderer that Awake created.
    /// </summary>
    public void UpdateMaterialAndUV()
    {
        Vector2[] uv = new Vector2[]{LeftDownUV, new Vector2 (LeftDownUV.x,
                RightUpUV.y), new Vector2 (RightUpUV.x, LeftDownUV.y), RightUpUV};

        this.SetMaterial(material);
        this.mesh.uv = uv;
    }
}
