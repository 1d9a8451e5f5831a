// Stand-in for NGUI's UITexture: a widget showing a whole texture; only its widget state (color, enabled)
// is used.
public class UITexture : UIWidget
{
}
