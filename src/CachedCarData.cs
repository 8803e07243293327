/*
 * A car's upgraded stats and engine pitch, taken once from its CarData, so that a run does not go
 * to the stored upgrade levels every frame.
 */
public class CachedCarData {
	public float upgradedAcceleration;
	public float upgradedBraking;
	public float upgradedHandling;
	public float upgradedMaxSpeed;
	public float enginePitchModifier;

	public CachedCarData(CarData carData) {
		upgradedAcceleration = carData.upgradedAcceleration;
		upgradedBraking = carData.upgradedBraking;
		upgradedHandling = carData.upgradedHandling;
		upgradedMaxSpeed = carData.upgradedMaxSpeed;
		enginePitchModifier = carData.enginePitchModifier;
	}
}
