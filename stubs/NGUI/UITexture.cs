// Stand-in for NGUI's UITexture (UI library): a texture widget; the game only fetches it.
public class UITexture : UIWidget
{
}
