/*
 * Declares enums naming mouse inputs, camera targets and mouse buttons, with no logic.
 */
using UnityEngine;

public enum MouseCodeEnum{None = 0, ScrollWheel = 1, X = 2, Y = 3};
public enum TargetEnum{Height = 0, Distance = 1, PanX = 2, PanY = 3, Pivot = 4};

namespace CameraController 
{
	enum MouseButtonDown
	{
		MBD_LEFT = 0, MBD_RIGHT = 1, MBD_MIDDLE = 2
	}
}
