/*
 * Sets up a GUITexture object in GUI texture mode: Awake records its color and, unless
 * bUseGUISetting is set, sizes the pixel inset to the texture.
 */
using UnityEngine;

public class TPTexture : TPObjectSuper
{
    TPObjectAccessory Accessor;
	public bool bUseGUISetting;
	public bool bCenter;
	
    public override void FaceToDir(bool b)
    {
        // Dummy function!
        // Sprite doesn't need flip, just keep it's 2D look.
    }
    public void Awake()
    {
        this.thisTransform = this.transform;
        this.Accessor = GetAccessor(this);
        this.Accessor.SpriteMode = TPSpriteMode.GUI_TEXTURE;
        this.Accessor._UpdateVariableColorFrom( this.guiTexture.color );

        if(this.guiTexture.texture != null && ! bUseGUISetting)
        {
            Texture2D tex = (Texture2D)guiTexture.texture;
			if (bCenter)
			{
            	// Centering moves the inset's origin back by half the size; a 64×32 texture gives
            	// (-32, -16, 64, 32).
            	this.guiTexture.pixelInset = new Rect(-0.5f*tex.width, -0.5f*tex.height ,tex.width, tex.height);
			}else
			{
            	this.guiTexture.pixelInset = new Rect(0, 0 ,tex.width, tex.height);
			}
        }

        base.TPObjectAwake();
    }
}
