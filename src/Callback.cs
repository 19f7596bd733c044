/*
 * Callback delegate types; only the coordinate-popup close callback carries data, an int and a
 * string.
 */
using UnityEngine;

public delegate void OnClosePopup();

public delegate void OnCompleteShakeObject();

public delegate void OnPressContinue();

public delegate void OnCompleteDialog();

public delegate void OnCloseCoordPopup(int type, string name);

public delegate void BlinkDelegate();
