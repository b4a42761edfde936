// Stand-in for NGUI 3.x UITexture (library not served by a registry): a widget showing a texture (UIWidget.mainTexture).
public class UITexture : UIBasicSprite
{
}
