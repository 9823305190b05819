/*
 * Drives a joint by scrubbing its Animation clip: Position from 0 to positionScale maps onto
 * normalized clip time, and RunJoint moves it by sign(torque) × speed × fixedDeltaTime. Unless
 * loop is set, Position is clamped to that range; invert plays the clip backward.
 */
using System;
using Random = UnityEngine.Random;
using UnityEngine;

[RequireComponent(typeof(Animation))]
public class AnimationJoint : RobotJoint {
	public Vector3 axis;
	public Type jointType;
	public bool invert;
	public bool loop;

	public float position;
	private float velocity;
	public float positionScale = 1;
	public override float Position {
		get {
			return position;
		}set {
			position = value;
		}
	}
	public override float Velocity {
		get {
			return velocity;
		}
	}
	public override Vector3 Axis {
		get {
			return axis;
		}
	}
	public override float MinPosition {
		get {
			return 0;
		}
	}
	public override float MaxPosition {
		get {
			return positionScale;
		}
	}
	public override bool IsMoving {
		get {
			return Mathf.Abs(velocity) > 0.00001f;
		}
	}
	public override Type JointType {
		get {
			return jointType;
		}
	}

	protected override void MoveToward(float target) {
		// Covers 5 × fixedDeltaTime of the remaining gap per call, easing rather than stepping.
		Position = Mathf.Lerp(Position, target, Time.fixedDeltaTime * 5);
	}

	protected override void Init() {
		RunJoint(0, 0);
	}

	protected override void RunJoint(float torque, float speed) {
		velocity = Mathf.Sign(torque) * speed;
		Position += Time.fixedDeltaTime * velocity;
		
		if (!loop) {
			Position = Mathf.Clamp(Position, 0, positionScale);
		}
		
		float time = Position / positionScale;
		if (loop) {
			// Keeps only the fractional cycle, e.g. position 5 with positionScale 2 gives 2.5,
			// then 0.5.
			time -= Mathf.Floor(time);
			time = Mathf.Clamp01(time);
		}
		
		var state = animation[animation.clip.name];
		state.wrapMode = loop ? WrapMode.Loop : WrapMode.ClampForever;
		state.enabled = true;
		state.weight = 1;
		// Zero speed freezes the clip so Sample shows exactly this time.
		state.speed = 0;
		state.normalizedTime = invert ? 1 - time : time;
		animation.Sample();
	}
}
