/*
 * A level's hue, saturation and value settings, as data set in the Inspector.
 */
using System;

[Serializable]
public class HSVSettings {
}
