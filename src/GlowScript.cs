using UnityEngine;

/// <summary>
/// Fades the UISprite on the same GameObject from 0 up to 1 and back to 0 over about one second.
/// </summary>
public class GlowScript : MonoBehaviour 
{
	bool glowNow;
	float timer;
	// Update is called once per frame
	void Update ()
	{
		//play animation for glow
		if(glowNow)
		{
			timer += Time.deltaTime*2;
			float alpha = 0;
			if(timer <= 1)
				alpha = Mathf.Lerp (0,1,timer);
			else if(timer <= 2)
				alpha = Mathf.Lerp (1,0, timer-1);
			else
			{
				// Alpha is still set to 0 on this last frame, so the sprite ends hidden.
				glowNow = false;
			}
			GetComponent
				<UISprite>().alpha = alpha;
		}
	}
	
	//Glows an object now
	public void GlowNow()
	{
		glowNow = true;
		timer = 0;
	}
	
}
