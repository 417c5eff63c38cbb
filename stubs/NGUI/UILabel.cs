// Stand-in for NGUI's UILabel (UI library): a text widget that keeps its text.
public class UILabel : UIWidget
{
	public string text = "";
}
