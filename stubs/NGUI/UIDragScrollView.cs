// Stand-in for the NGUI UI toolkit: lets a drag on a widget scroll its scroll view; turned off while an item drags.
using UnityEngine;

public class UIDragScrollView : MonoBehaviour
{
}
