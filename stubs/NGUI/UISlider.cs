// Stand-in for NGUI 3.x UISlider (library not served by a registry): a progress bar the player can drag.
public class UISlider : UIProgressBar
{
}
