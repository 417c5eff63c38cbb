// Stand-in for NGUI's UISprite (UI library): an image widget that keeps its fill amount.
public class UISprite : UIWidget
{
	public float fillAmount = 1f;
}
