// Stand-in for NGUI's widgets (UIWidget, UILabel, UISprite, UISlicedSprite, UITexture): state only, no drawing.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;
}

public class UILabel : UIWidget
{
    public string text = "";
}

public class UISprite : UIWidget
{
    public string spriteName;
}

public class UISlicedSprite : UISprite
{
}

public class UITexture : UIWidget
{
    public Texture mainTexture;
}
