/*
 * Counts rapid hits: each IncreaseComboValue call adds one and restarts a 0.5 s window, and Update
 * clears the count once the window passes or on the next frame after it reaches 5.
 */
using UnityEngine;

public class ComboManager : MonoBehaviour
{	
	private int comboValue = 0;
	private float elapsedTime = 0;
	private float decComboTime = 0.5f;

	void Awake ()
	{

	}

	public int IncreaseComboValue()
	{
		comboValue++;
		elapsedTime = 0;
		return comboValue;
	}

	public int GetComboValue()
	{
		return comboValue;
	}

	void Update()
	{	
		if (comboValue == 0) {
			return;
		}

		if (comboValue >= 5) {
			comboValue = 0;
			elapsedTime = 0;
			return;
		}

		elapsedTime += Time.deltaTime;

		if (elapsedTime > decComboTime) {
			elapsedTime = 0;
			comboValue = 0;
		}
	}
}
