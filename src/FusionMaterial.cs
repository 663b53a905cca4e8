using UnityEngine;

/// <summary>
/// Material button in fusion; selecting it shows it as a disabled button tinted selectedColor.
/// </summary>
public class FusionMaterial : MonoBehaviour {
	public FusionScript fusionController;

	public Color selectedColor = Color.white;
	public Color disabledColor = Color.black;

	bool quantitySufficient = true;

	/// <summary>
	/// Disabling with selectedColor as the disabled colour keeps it shown as selected and blocks a
	/// second pick.
	/// </summary>
	public void Targeted() {
		gameObject.GetComponent<UIButton> ().disabledColor = selectedColor;
		gameObject.GetComponent<UIButton> ().isEnabled = false;
		fusionController.AddMaterial (transform.name);
	}

	public void Untargeted() {
		// A material marked short by Disable stays disabled on untarget.
		if (quantitySufficient) {
			gameObject.GetComponent<UIButton> ().disabledColor = disabledColor;
			gameObject.GetComponent<UIButton> ().isEnabled = true;
		}
	}

	public void Disable(bool _quantitySufficient) {
		//this extra enable is used to make sure the button colors are recorded properly
		//if it's already disabled, then it is simply enabled and disabled
		//if it's not disabled, this will record the dissabled color
		gameObject.GetComponent<UIButton> ().isEnabled = true;
		gameObject.GetComponent<UIButton> ().disabledColor = disabledColor;
		gameObject.GetComponent<UIButton> ().isEnabled = false;

		// Enable is the only path that sets this back to true.
		quantitySufficient = _quantitySufficient;
	}

	public void Enable() {
		gameObject.GetComponent<UIButton> ().isEnabled = true;
		quantitySufficient = true;
	}
}
