/*
 * Fades the attached UISprite's alpha from 0 up to FadeInAlpha, and from FadeInAlpha down to
 * FadedOutAlpha, each over 1/speed seconds. fadedIn makes a repeated FadeIn or FadeOut call do
 * nothing.
 */
using UnityEngine;

public class FadeInScript : MonoBehaviour {

	public float 	FadedOutAlpha = 0;   
	public float 	FadeInSpeed = 1;
	public float 	FadeInAlpha = 1;
	public float 	FadeOutSpeed = 1;

	bool 			fadeIn = false;
	bool			fadeOut = false;
	bool 			fadedIn = false;
	float 			timer = 0;

	void Update(){
		if (fadeIn) {
			timer += Time.deltaTime * FadeInSpeed;
			GetComponent<UISprite>().alpha = Mathf.Lerp(0, FadeInAlpha,timer);
			if(timer >= 1){
				fadeIn = false;
			}
		} 

		if (fadeOut) {
			timer += Time.deltaTime * FadeOutSpeed;
			GetComponent<UISprite>().alpha = Mathf.Lerp(FadeInAlpha,FadedOutAlpha,timer);
			if(timer >= 1){
				fadeOut = false;
			}
		} 
	}

	/// <summary>
	/// A FadeIn called during a fade-out stops it and restarts from alpha 0.
	/// </summary>
	public void FadeIn(){
		if (!fadedIn) {
			fadeIn = true;
			fadedIn = true;
			fadeOut = false;
			timer = 0;
		}
	}

	public void FadeOut(){
		if (fadedIn) {
			fadedIn = false;
			fadeIn = false;
			fadeOut = true;
			timer = 0;
		}
	}
}
