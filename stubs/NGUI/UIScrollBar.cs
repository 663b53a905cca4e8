// Stand-in for the NGUI UI toolkit: a scroll bar, a progress bar whose value is the scroll position.
public class UIScrollBar : UIProgressBar
{
}
