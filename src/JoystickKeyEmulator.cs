using UnityEngine;
using System.Collections.Generic;	//for working with lists

[System.Serializable]
public class JoystickKeyEmulator 
{
	// Emulates the GetKeyDown/GetKeyUp functions for Joysticks/Gamepads
	// This script is somewhat hackish as this functionality should return true on the same frame.

	private bool downPrevious = false;
	private bool downCurrent = false;
	
	private bool upPrevious = false;
	private bool upCurrent = false;

	public bool UpThisFrame = false;
	public bool DownThisFrame = false;

	/// <summary>
	/// Call once per frame before reading the flags.
	/// </summary>
	public virtual void Update ()
	{
	
		// Zero or positive axis counts as released and clears the latch, so the next push fires
		// again.
		if (Input.GetAxis ("Vertical") >= 0)
		{
			downCurrent = false;
			downPrevious = false;
			DownThisFrame = false;
		}
		else
			downCurrent = true;
	
		if (downCurrent == true)
		{
			// True only on the first frame of a push; later held frames report false.
			if (downPrevious == false) DownThisFrame = true;	
			else DownThisFrame = false;	

			downPrevious = downCurrent;
		}
	
		
		
		if (Input.GetAxis ("Vertical") <= 0)
		{
			upCurrent = false;
			upPrevious = false;
			UpThisFrame = false;
		}
		else
			upCurrent = true;
		
		if (upCurrent == true)
		{
			if (upPrevious == false) UpThisFrame = true;	
			else UpThisFrame = false;	
			
			upPrevious = upCurrent;
		}
	}
}
