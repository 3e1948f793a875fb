/*
 * Each frame presses Right, or Left when Reverse is set, on every listed four-way controllable.
 */
using System.Collections.Generic;
using UnityEngine;
using CytaLia.Control;

public class ForcedClockwise : MonoBehaviour
{
	public List<FourWayControllable> Controlling;

	public bool Reverse = false;

	private void Update()
	{
		foreach(FourWayControllable controllable in Controlling)
		{
			if(Reverse)
				controllable.Controls.Set(ControlsFourWay.ControlDir.Left, true);
			else
				controllable.Controls.Set(ControlsFourWay.ControlDir.Right, true);
		}
	}
}
