/*
 * Shows a level number in a child TextMesh next to a tinted circle sprite. Start finds both and
 * shrinks the text to 0.002 scale.
 */
using UnityEngine;
public class HealthDisplayCircle : MonoBehaviour {
	private SpriteRenderer sprite;
	private TextMesh text;
    private Vector3 uprightPos = new Vector3(-0.73f, .02f, -.01f);
    private Vector3 downPos = new Vector3(-0.73f, .07f, -.01f);

	
	void Start () {
		sprite = GetComponent<SpriteRenderer>();
		text = GetComponentInChildren<TextMesh>();
		text.gameObject.transform.localScale = new Vector3(0.002f,0.002f,0.002f);
	}

	/// <summary>
	/// Upside-down text is rotated 180 degrees about z and moved to the lower offset. Upright text
	/// only gets the upper offset position.
	/// </summary>
	public void SetCircleLevel(int level, bool upsideDown)
	{
		text.text = level.ToString();

        if(upsideDown)
        {
            Vector3 temp = text.gameObject.transform.localEulerAngles;
            temp.z = 180f;
            text.gameObject.transform.localPosition = downPos;
            text.gameObject.transform.localEulerAngles = temp;
        }
        else
        {
            text.gameObject.transform.localPosition = uprightPos;
        }

	}
	
	/// <summary>
	/// The sprite and the level text always share one color.
	/// </summary>
	public void SetCircleColor(Color color)
	{
		sprite.color = color;
		text.color = color;
	}

	public SpriteRenderer GetSprite()
	{
		return sprite;
	}

	public TextMesh GetText()
	{
		return text;
	}
}
