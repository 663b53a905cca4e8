// Stand-in for the NGUI UI toolkit: a sprite atlas; art is not drawn here, so it is only a named component.
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
}
