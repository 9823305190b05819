/*
 * Reports yaw changes: the measurement is world yaw in degrees, angular mode makes the base wrap
 * differences with DeltaAngle, and hardwareScale gives 10 units per degree except -1 on
 * UnityFlash, so a 1.5° turn reports 15.
 */
using UnityEngine;

public class GyroSensor : DifferentialSensor {
	public GyroSensor() : base(true) {}

	private BinderData.Gyro handler;
	protected override BinderData.Sensor Handler {
		get {
			return handler;
		}
	}

	protected override float hardwareScale {
		get {
			switch (PlatformInfo.current.id) {
			case TPlatformType.Holonomic:
			case TPlatformType.GTCompatible:
			case TPlatformType.FRC:
				{
					return 10;
				}

			case TPlatformType.IPacRobot2012:
			case TPlatformType.UnityFlashHolonomic:
				{
					return 10;
				}

			case TPlatformType.UnityFlash:
				{
					return -1;
				}
			default:
				{
					return 10;
				}
			}
		}
	}

	/// <summary>
	/// The handler must exist before base.Init casts Handler to reset Position.
	/// </summary>
	protected override void Init(int channelIndex) {
		handler = new BinderData.Gyro(channelIndex);
		base.Init(channelIndex);
	}

	protected override float GetAbsoluteMeasurement() {
		return transform.eulerAngles.y;
	}
}
