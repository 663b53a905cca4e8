/*
 * Tints a child sprite, found at Start, and stretches this object along x to a health fraction.
 */
using UnityEngine;
public class HealthDisplayBar : MonoBehaviour {

	private SpriteRenderer sprite;
	
	void Start () {
		sprite = GetComponentInChildren<SpriteRenderer>();
	}

	public void SetBarColor(Color color)
	{
		sprite.color = color;
	}

	public void SetBarScale(float healthPercent)
	{
		this.gameObject.transform.localScale = new Vector3(healthPercent,1,1);
	}

	public SpriteRenderer GetSprite()
	{
		return sprite;
	}
}
