/*
 * Links one control mode to its UI objects; slowMotionFGImage is skipped by serialization and has
 * to be set at runtime.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class ControlModeMapping {
	public string id;
	public ControlMode controlMode;
	public GameObject rootGO;
	public AccelerationMode accelerationMode;
	public Image gasSprite;
	public Image brakeSprite;
	public GameObject slowMotionBGGO;
	public GameObject slowMotionFGGO;

	[NonSerialized]
	public Image slowMotionFGImage;
	
	public GameObject slowMotionClickArea;
}
