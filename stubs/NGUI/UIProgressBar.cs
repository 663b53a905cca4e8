// Stand-in for the NGUI UI toolkit: a bar filled to value, kept between 0 and 1.
using System;
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
	[SerializeField] protected float mValue = 1f;

	public float value
	{
		get { return mValue; }
		set { mValue = Math.Clamp(value, 0f, 1f); }
	}
}
