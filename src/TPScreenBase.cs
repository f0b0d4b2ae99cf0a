/*
 * Maps a design layout of 480×320 (landscape) or 320×480 (portrait) onto the real screen.
 * Initialize runs once and sets the VirtualScreen pixel rectangle, the two spare strips beside it,
 * per-axis scale ratios and a scaled font size. Every conversion helper below reads those statics,
 * so until Initialize has run they use a ratio of 1 and the full screen. CameraAdjust fits a
 * camera's viewport to the same area, and the GUI helpers rescale insets, offsets, padding and
 * fonts.
 */
using UnityEngine;

/// <summary>
/// This is a wrapper to make adjust the screen to show the same content in different aspects.
/// </summary>
public static class TPScreenBase
{
    public static bool bInitialized = false;
    public static bool bFixedAspect = true;

    public static bool bSpareCleared = false;
    public static Rect SpareRect0;
    public static Rect SpareRect1;
    public const int Wide_Width = 480;
    public const int Wide_Height = 320;
    public const float fWide_Width = 480.0f;
    public const float fWide_Height = 320.0f;

    public const int Tall_Width = 320;
    public const int Tall_Height = 480;
    public const float fTall_Width = 320.0f;
    public const float fTall_Height = 480.0f;

    public static float BaseFontSize = 16.0f;
    public static int adjustFontSize = (int)BaseFontSize;

    /// <summary>
    /// Starts as the full screen when the class is first used; Initialize replaces it.
    /// </summary>
    public static Rect VirtualScreen = new Rect(0, 0, Screen.width, Screen.height);
    public static float CameraAdjustRatio = 1.0f;
    public static float CameraAdjustRatioSpare = 0.0f;
    /// <summary>
    /// True when VirtualScreen spans the full width with strips above and below; false when it
    /// spans the full height with strips left and right.
    /// </summary>
    public static bool bCameraAdjustFullWidth = false;
    public static float XAdjustRatio = 1.0f;
    public static float YAdjustRatio = 1.0f;
    public static void Initialize(bool _bFixedAspect)
    {
        Debug.Log("Initialize: "+bInitialized);
        // Guards against re-running; CameraAdjust also calls Initialize if it has not run yet.
        if(bInitialized)
        {
            return;
        }
        bInitialized = true;
        Debug.Log("FixedAspect: "+_bFixedAspect);
        bFixedAspect = _bFixedAspect;
        bFixedAspect = false;
        if(bFixedAspect)
        {
            Debug.Log("Screenwidth: "+Screen.width);
            Debug.Log("Screenheight: "+Screen.height);
            Debug.Log("fWide_Height: "+fWide_Height);
            if(Screen.width > Screen.height)
            {
                CameraAdjustRatio = fWide_Height * Screen.width / fWide_Width / Screen.height;
                if(CameraAdjustRatio > 1.0f)
                {
                    CameraAdjustRatio = 1/CameraAdjustRatio;
                    bCameraAdjustFullWidth = false;
                }
                else
                {
                    bCameraAdjustFullWidth = true;
                }
            }
            else
            {
                CameraAdjustRatio = fTall_Height * Screen.height / fTall_Width / Screen.width;
                if(CameraAdjustRatio > 1.0f)
                {
                    CameraAdjustRatio = 1/CameraAdjustRatio;
                    bCameraAdjustFullWidth = false;
                }
                else
                {
                    bCameraAdjustFullWidth = true;
                }
            }
        }
        else
        {
            CameraAdjustRatio = 1.0f;
            bCameraAdjustFullWidth = true;
        }
        // With a ratio of 1 the spare is 0, so VirtualScreen is the whole screen and both spare
        // rects have zero height or width.
        CameraAdjustRatioSpare = 1.0f-CameraAdjustRatio;

        Debug.Log("bCameraAdjustFullWidth"+bCameraAdjustFullWidth);

        if(bCameraAdjustFullWidth)
        {
            // The virtual area is centered: a ratio of 0.8 on a 640-pixel-high screen starts it at
            // 0.1 × 640 = 64 and makes it 512 high, leaving 64-pixel strips above and below.
            VirtualScreen = new Rect(0, CameraAdjustRatioSpare*0.5f*Screen.height, Screen.width, CameraAdjustRatio * Screen.height);
            SpareRect0 = new Rect(0,0, Screen.width, VirtualScreen.y);
            SpareRect1 = new Rect(0,VirtualScreen.y+VirtualScreen.height,
                Screen.width, Screen.height-VirtualScreen.y-VirtualScreen.height);
            if(Screen.width > Screen.height)
            {
                // For example, a 960×640 landscape screen with ratio 1 gives XAdjustRatio 960/480
                // = 2 and YAdjustRatio 640/320 = 2.
                XAdjustRatio = Screen.width / fWide_Width;
                YAdjustRatio = CameraAdjustRatio * Screen.height / fWide_Height;
            }
            else
            {
                XAdjustRatio = Screen.width / fTall_Width;
                YAdjustRatio = CameraAdjustRatio * Screen.height / fTall_Height;
            }
        }
        else
        {
            // Same layout turned sideways: the area is centered left to right, and the strips sit
            // at the sides.
            VirtualScreen = new Rect(CameraAdjustRatioSpare*0.5f*Screen.width, 0, CameraAdjustRatio * Screen.width, Screen.height);
            SpareRect0 = new Rect(0,0, VirtualScreen.x, Screen.height);
            SpareRect1 = new Rect(VirtualScreen.x+VirtualScreen.width, 0,
                Screen.width-VirtualScreen.x-VirtualScreen.width, Screen.height);
            if(Screen.width > Screen.height)
            {
                XAdjustRatio = CameraAdjustRatio * Screen.width / fWide_Width;
                YAdjustRatio = Screen.height / fWide_Height;
            }
            else
            {
                XAdjustRatio = CameraAdjustRatio * Screen.width / fTall_Width;
                YAdjustRatio = Screen.height / fTall_Height;
            }
        }

        // Truncated to an int; with XAdjustRatio 2 this gives 32, which LoadFont maps to the
        // Fonts/bip30 resource.
        adjustFontSize = (int)(BaseFontSize * XAdjustRatio);

        Debug.Log("adjustFontSize: "+adjustFontSize);
    }
    /// <summary>
    /// Treats the argument as a fraction (0 to 1) of VirtualScreen and returns a pixel coordinate;
    /// 0.5 on a 960-wide area starting at x 0 gives 480.
    /// </summary>
    public static float virtualGUIX(float x)
    {
        return x * VirtualScreen.width + VirtualScreen.x;
    }
    public static float virtualGUIY(float y)
    {
        return y * VirtualScreen.height + VirtualScreen.y;
    }
    /// <summary>
    /// Takes a design-space coordinate and returns pixels that include the VirtualScreen origin;
    /// with ratio 2 and origin 0, 240 becomes 480.
    /// </summary>
    public static float virtualX(float x)
    {
        return x * XAdjustRatio + VirtualScreen.x;
    }
    public static float virtualY(float y)
    {
        return y * YAdjustRatio + VirtualScreen.y;
    }
    public static float virtualWidth(float w)
    {
        return w * XAdjustRatio;
    }
    public static float virtualHeight(float h)
    {
        return h * YAdjustRatio;
    }
    public static Rect Rect(float left, float top, float width, float height)
    {
        return new Rect(virtualX(left),virtualY(top),virtualWidth(width),virtualHeight(height));
    }
    /// <summary>
    /// Like Rect, but without the VirtualScreen origin, for positions relative to an enclosing
    /// area; PixelInset does the same.
    /// </summary>
    public static Rect InRect(float left, float top, float width, float height)
    {
        return new Rect(virtualWidth(left),virtualHeight(top),virtualWidth(width),virtualHeight(height));
    }
    public static Rect Rect(Rect r)
    {
        return new Rect(virtualX(r.x),virtualY(r.y),virtualWidth(r.width),virtualHeight(r.height));
    }
    public static Vector2 PixelOffset(Vector2 v)
    {
        return new Vector2(virtualWidth(v.x),virtualHeight(v.y));
    }
    /// <summary>
    /// Scales the text's current offset in place, so each call multiplies it again; it also swaps
    /// in the size-matched font.
    /// </summary>
    public static void PixelOffset(GUIText g)
    {
        if(g==null)
        {
            return;
        }
        g.pixelOffset=PixelOffset(g.pixelOffset);
        g.font = LoadFont();
    }

    public static Rect PixelInset(float x, float y, float width, float height)
    {
        return new Rect(
            virtualWidth(x),
            virtualHeight(y),
            virtualWidth(width),
            virtualHeight(height)
        );
    }
    public static Rect PixelInset(Rect r)
    {
        return new Rect(virtualWidth(r.x),virtualHeight(r.y),
            virtualWidth(r.width),virtualHeight(r.height)
        );
    }
    /// <summary>
    /// Like the GUIText overload, this rescales the existing inset in place on every call.
    /// </summary>
    public static void PixelInset(GUITexture g)
    {
        if(g==null)
        {
            return;
        }
        g.pixelInset=PixelInset(g.pixelInset);
    }

    /// <summary>
    /// Viewport rects are normalized, so the centered layout uses the ratio directly: full width
    /// with ratio 0.8 gives (0, 0.1, 1, 0.8).
    /// </summary>
    public static void CameraAdjust(Camera c)
    {
        if(! bInitialized)
        {
            Initialize(true);
        }
        if(bCameraAdjustFullWidth)
        {
            c.rect = new Rect(0, CameraAdjustRatioSpare*0.5f, 1.0f, CameraAdjustRatio);
        }
        else
        {
            c.rect = new Rect(CameraAdjustRatioSpare*0.5f, 0, CameraAdjustRatio, 1.0f);
        }
    }
    /// <summary>
    /// Sets the scaled font on every style the skin enumerates, then scales the 30-unit side
    /// padding of the label style and of any custom style named "tutorial"; custom styles also get
    /// the font.
    /// </summary>
    public static void GUISkin(GUISkin skin)
    {
        foreach (GUIStyle style in skin)
        {
            style.font = LoadFont();
        }
        if(skin.label != null)
        {
            skin.label.padding.left = (int)(30.0f*XAdjustRatio);
            skin.label.padding.right = (int)(30.0f*XAdjustRatio);
        }
        if(skin.customStyles != null)
        {
            foreach(GUIStyle style in skin.customStyles)
            {
                if(style.name == "tutorial")
                {
                    style.padding.left = (int)(30.0f*XAdjustRatio);
                    style.padding.right = (int)(30.0f*XAdjustRatio);
                }
                style.font = LoadFont();
            }
        }
    }
    
    /// <summary>
    /// Picks a font resource by adjustFontSize in bands of five, from under 22 up to 47 and above,
    /// and loads it through Resources.Load on each call.
    /// </summary>
    public static Font LoadFont()
    {
        if(adjustFontSize<22)
        {
            return (Font)Resources.Load("Fonts/bip15", typeof(Font));
        }else
        if(adjustFontSize<27)
        {
            return (Font)Resources.Load("Fonts/bip20", typeof(Font));
        }else
        if(adjustFontSize<32)
        {
            return (Font)Resources.Load("Fonts/bip25", typeof(Font));
        }else
        if(adjustFontSize<37)
        {
            return (Font)Resources.Load("Fonts/bip30", typeof(Font));
        }else
        if(adjustFontSize<42)
        {
            return (Font)Resources.Load("Fonts/bip35", typeof(Font));
        }else
        if(adjustFontSize<47)
        {
            return (Font)Resources.Load("Fonts/bip40", typeof(Font));
        }
        return (Font)Resources.Load("Fonts/bip45", typeof(Font));
    }
    /// <summary>
    /// Builds a new style from the given style name, with its font replaced by the one LoadFont
    /// chooses.
    /// </summary>
    public static GUIStyle GUIStyle(string style, Font font)
    {
        Debug.Log("GUIStyle: "+style);
        Debug.Log("Font: "+font);
        return new GUIStyle(style)
        {
            font = LoadFont()
        };
    }
}
