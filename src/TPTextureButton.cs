/*
 * Shows a GUITexture button with up and down textures and a screen-pixel hit rectangle. Awake sets
 * the up texture, sizes the inset as TPTexture does, then computes the rectangle once.
 * IsButtonDown tests a point and switches the texture to match.
 */
using UnityEngine;

public class TPTextureButton : TPObjectSuper
{
    public Texture2D ButtonUp, ButtonDown;
    TPObjectAccessory Accessor;
	public bool bUseGUISetting;
	public bool bCenter;
    public delegate void ButtonActive(TPTextureButton button, bool bActive);
	Rect Range;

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
        this.guiTexture.texture = ButtonUp;
        // On this path ButtonUp's size is read, so ButtonUp must be assigned.
        if(! bUseGUISetting)
        {
			if(bCenter)
			{
            	this.guiTexture.pixelInset = new Rect(-0.5f*ButtonUp.width, -0.5f*ButtonUp.height ,ButtonUp.width, ButtonUp.height);
			}else
			{
            	this.guiTexture.pixelInset = new Rect(0, 0 ,ButtonUp.width, ButtonUp.height);
			}
        }
		ResetButtonRange();
		
        base.TPObjectAwake();
    }
	
    /// <summary>
    /// Reads the transform's x and y as fractions of the virtual screen, converts them to pixels
    /// and adds the inset; position (0.5, 0.5) on a 960×640 area at the origin with a centered
    /// 64×32 inset gives (448, 304, 64, 32). It runs only from Awake or explicit calls, so call it
    /// after moving the button or changing its inset.
    /// </summary>
    public void ResetButtonRange()
    {
        Vector3 start = this.thisTransform.position;
        start.x = TPScreenBase.virtualGUIX(start.x);
        start.y = TPScreenBase.virtualGUIY(start.y);
		Range = new Rect(start.x + this.guiTexture.pixelInset.x, start.y + this.guiTexture.pixelInset.y,
						this.guiTexture.pixelInset.width, this.guiTexture.pixelInset.height);
    }
	
    public void Show()
    {
        this.Active(true);
    }
    public void HideAndUp()
    {
        if(this.guiTexture.texture != ButtonUp)
        {
            this.guiTexture.texture = ButtonUp;
        }
        this.Active(false);
    }
    public void Up()
    {
        if(this.guiTexture.texture != ButtonUp)
        {
            this.guiTexture.texture = ButtonUp;
        }
    }
    /// <summary>
    /// If the object is inactive or the point is outside Range, the texture resets to ButtonUp and
    /// the result is false.
    /// </summary>
    public bool IsButtonDown(Vector2 check)
    {
        if(this.gameObject.active && Range.Contains(check))
        {
            if(this.guiTexture.texture != ButtonDown)
            {
                this.guiTexture.texture = ButtonDown;
            }
            return true;
        }
        if(this.guiTexture.texture != ButtonUp)
        {
            this.guiTexture.texture = ButtonUp;
        }
        return false;
    }
    public bool IsPointInButton(Vector2 check)
    {
        return Range.Contains(check);
    }
}
