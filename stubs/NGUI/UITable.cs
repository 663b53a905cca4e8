// Stand-in for the NGUI UI toolkit: a table lays its children out in one column, as a grid of one cell a line.
public class UITable : UIGrid
{
	public UITable()
	{
		maxPerLine = 1;
	}
}
