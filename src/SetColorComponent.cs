/*
 * Sets the material colour and mirrors it into a sibling HealthComponent, which tints its
 * explosion. With Rainbow, the hue cycles rainbowSpeed times per second. With H2S, saturation and
 * brightness fall with the health fraction. HSVToRGB converts hue, saturation and value in 0–1 to
 * a colour.
 */
using UnityEngine;

public class SetColorComponent : MonoBehaviour
{
	public Color color;
	public bool Rainbow;

	public float rainbowSpeed = 1f;
	private float timesofar;
	private HealthComponent h;
	public bool H2S;

	void Start()
	{
		renderer.material.SetColor("_Color", color);
		if (GetComponent<HealthComponent>())
		{
			h = GetComponent<HealthComponent>();
		}
		if (h != null)
		{
			h.color = color;
		}
	}

	void Update()
	{
		if (Rainbow)
		{
			timesofar += Time.deltaTime;
			float hue = (timesofar*rainbowSpeed)%1f;
			var extraV = 1f;
			if (H2S)
			{
				// H2S needs a HealthComponent; without one, h stays null.
				extraV = h.HealthPercent;
			}
			// Health 1 gives S 1 and V 1. Health 0.5 gives S 0.5 and V 0.65. Health 0 hits the S
			// == 0 branch, which returns grey at V 0.3.
			color = HSVToRGB(hue, extraV, extraV*0.7f + 0.3f);
			renderer.material.SetColor("_Color", color);
			if (h != null)
			{
				h.color = color;
			}
		}
	}

	public static Color HSVToRGB(float H, float S, float V)
	{
		if (S == 0f)

			// achromatic (grey)

			return new Color(V, V, V);

		if (V == 0f)
		{
			return Color.black;
		}

		Color rgb = Color.black;

		float h = H * 6f;

		int i = Mathf.FloorToInt(h);

		float f = h - i;

		float q = V * (1 - S);

		float p = V * (1 - S * f);

		float t = V * (1 - S * (1 - f));

		// i is the sextant, 0–5 for H in [0, 1). Case 7 (H = 1) repeats case 1 and case 0 repeats
		// case 6, so the hue wraps. Example: H 0.25 gives h 1.5, i 1, f 0.5 and case 2, so S = V =
		// 1 yields (0.5, 1, 0).
		switch (i + 1)
		{

			case 0:

				rgb.r = V;

				rgb.g = q;

				rgb.b = p;

				break;

			case 1:

				rgb.r = V;

				rgb.g = t;

				rgb.b = q;

				break;

			case 2:

				rgb.r = p;

				rgb.g = V;

				rgb.b = q;

				break;

			case 3:

				rgb.r = q;

				rgb.g = V;

				rgb.b = t;

				break;

			case 4:
				rgb.r = q;

				rgb.g = p;

				rgb.b = V;

				break;

			case 5:

				rgb.r = t;

				rgb.g = q;

				rgb.b = V;

				break;

			case 6:

				rgb.r = V;

				rgb.g = q;

				rgb.b = p;

				break;

			case 7:

				rgb.r = V;

				rgb.g = t;

				rgb.b = q;

				break;

		}

		// Clamps the channels to 0–1.
		rgb.r = Mathf.Clamp(rgb.r, 0f, 1f);
		rgb.g = Mathf.Clamp(rgb.g, 0f, 1f);
		rgb.b = Mathf.Clamp(rgb.b, 0f, 1f);
		rgb.a = 1;
		return rgb;
	}
}
