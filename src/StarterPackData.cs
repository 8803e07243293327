/*
 * The starter pack's details in the online settings, as data.
 */
using System;

[Serializable]
public class StarterPackData {
}
