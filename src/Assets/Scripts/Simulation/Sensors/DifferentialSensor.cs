using UnityEngine;

/// <summary>
/// Base class for sensors that measure something differentially, such as encoders and gyros.
/// This class takes care of detecting when the measurement has changed, as well as reporting
/// the change accurately even if the change is less than one unit in the firmware's value.
/// </summary>
public abstract class DifferentialSensor : RobotSensor {
	protected abstract float hardwareScale { get; }
	protected abstract float GetAbsoluteMeasurement();

	public float scale = 1;

	private readonly bool isAngular;

	protected DifferentialSensor(bool isAngular) {
		this.isAngular = isAngular;
	}

	private Filter filter = new Filters.TimedFIR(0.05);
	private float new_enc;
	private float accum;
	public bool enableWheelPolarityFix = false;

	protected override void Init(int channelIndex) {
		base.Init(channelIndex);
		((BinderData.DifferentialSensor)Handler).Position.Value = 0;
	}

	protected void OnEnable() {
		// Resets the baseline so the first step after enabling does not report the whole absolute
		// reading.
		new_enc = GetAbsoluteMeasurement();
		accum = 0;
	}

	protected override void RunSensor() {
		if ( enableWheelPolarityFix && PlatformInfo.current.id == TPlatformType.UnityFlash )
			scale = -1;

		float prev_enc = new_enc;
		new_enc = GetAbsoluteMeasurement();

		// DeltaAngle handles wraparound: 359 to 1 gives +2, not -358.
		float diff = isAngular ? Mathf.DeltaAngle(prev_enc, new_enc) : new_enc - prev_enc;
		accum += diff;

		// With scale 1 and hardwareScale 10, accum 0.13 rounds to 1; 1 is reported and 0.03 is
		// carried over.
		int absoluteDiff = Mathf.RoundToInt(accum * scale * hardwareScale);

		if (Mathf.Abs(absoluteDiff) >= 1) {
			((BinderData.DifferentialSensor)Handler).Position.ReportDelta(absoluteDiff);

			// Reset accumulation, but only clear the integer part.
			accum -= absoluteDiff / (scale * hardwareScale);
		}

		// Steps with no whole-unit change push 0, which pulls the rate toward zero.
		filter.push(absoluteDiff);
		((BinderData.DifferentialSensor)Handler).Rate.Value = Mathf.RoundToInt((float)filter.get());
	}
}
