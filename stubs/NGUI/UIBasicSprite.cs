// Stand-in for NGUI 3.x UIBasicSprite (library not served by a registry): the common base of UI2DSprite and UITexture.
public abstract class UIBasicSprite : UIWidget
{
}
