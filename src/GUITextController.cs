using UnityEngine;

/// <summary>
/// Floating text of the inGamePopUp prefab: shows a coloured text, rises and destroys itself.
/// </summary>
public class GUITextController : MonoBehaviour
{
	// Rises along z, the way RockControllerScript stacks the texts above a stone.
	const float riseSpeed = 1.5f;
	const float lifeTime = 1.5f;
	float timer;
	
	public void DisplayText(string text, Color color)
	{
		TextMesh textMesh = GetComponentInChildren<TextMesh>();
		textMesh.text = text;
		textMesh.color = color;
	}
	
	void Update()
	{
		transform.position += new Vector3(0.0f, 0.0f, riseSpeed * Time.deltaTime);
		timer += Time.deltaTime;
		if(timer >= lifeTime)
		{
			Destroy(gameObject);
		}
	}
}
