/*
 * Drives a kicker by sliding each hinge joint's lower limit instead of running a motor. Each
 * physics step it takes the command, refreshed from BinderData while the emulator is simulating,
 * and turns it into a speed. It then moves every PhysicsJoint hinge's min limit by that speed
 * times the fixed timestep. Pushing the limit past max arms a kick, and a later return to the
 * starting minimum sets superkick.superKick for 0.4 seconds.
 */
using System;
using System.Linq;
using UnityEngine;
using System.Collections;

public class KickerLock : RobotMotor
{
	public bool freeSpin = true;
	public float position;
	public float[] leverArms;
	public float[] limits;
	double kMaxTorque;
	double kMaxSpeed;
	double kBrakingTorque;
	float kDeadband;
	bool readyKick = false;
	public SuperKick superkick;
	protected override void Init ()
	{
		base.Init();
		
		// Records each joint's starting min limit as the floor that the moving limit is clamped
		// back to; joints that are not PhysicsJoint get 0.
		limits = Array.ConvertAll(drivenJoints, j => (j is PhysicsJoint ? j.GetComponent<HingeJoint>().limits.min : 0));
		
		kMaxTorque = 1.668;
		kMaxSpeed = 600.0;
		kBrakingTorque = kMaxTorque;
		kDeadband = 0.15f;
		
		// Disables PhysicsJoint here and again every step, so only this class moves these hinges.
		foreach (var joint in drivenJoints)
			joint.GetComponent<PhysicsJoint>().enabled = false;
		
		ApplyBinderCommand();
	}
	
	void Start ()
	{
		Init ();
	}
	
	void FixedUpdate () 
	{
		if (BinderData.EmulatorState == TEmulatorState.pvsSimulating)
			ApplyBinderCommand();
		RunMotor (command);
		
		foreach (var joint in drivenJoints)
			joint.GetComponent<PhysicsJoint>().enabled = false;
	}

	void RunMotor(float command)
	{
		var compression = drivenJoints.Sum(j => {
			return j is PhysicsJoint ?
				Mathf.Min(0f, (j.hingeJoint.spring.targetPosition - j.hingeJoint.angle) *
				j.hingeJoint.spring.spring)
				/ 20000 : 0;
		});
		
		float vTarget, tApplied;
		
		// Commands within ±0.15 give zero speed.
		if (Mathf.Abs (command) < kDeadband) {
			vTarget = 0;
			tApplied = freeSpin ? 0 : (float)kBrakingTorque;
		}
		else{
			tApplied = command * (float)kMaxTorque;
			vTarget = (float)kMaxSpeed * command * Mathf.Clamp01 (1f - compression / tApplied);
            vTarget = (float)kMaxSpeed * command;
		}

        tApplied /= drivenJoints.Length;

        // Overpower spring, but don't fly off unexpectedly.
        if (vTarget > 0)
            vTarget = (float)kMaxSpeed * 10000;

        // With command -1 and a 0.02 s step, vTarget is -600, so min rises by 12 degrees per step;
        // any positive speed drops min straight to the floor.
        for (int i = 0; i < drivenJoints.Length; ++i)
        {
            var joint = drivenJoints[i];
			
			if (joint is PhysicsJoint)
			{
				var limit = joint.hingeJoint.limits;
                limit.min -= vTarget * Time.fixedDeltaTime;
                if (limit.min < limits[i])
                {
                    limit.min = limits[i];
					// The kick starts once per arming, because the flag is cleared as the
					// coroutine is started.
					if (readyKick)
					{
                        StartCoroutine(Kicking());
						readyKick = false;
					}
                }
                if (limit.min > limit.max)
                {
                    limit.min = limit.max;
					// Reaching max arms the next return to the floor.
					if (!readyKick)
					{
						readyKick = true;
					}
                }
                joint.hingeJoint.limits = limit;
			}
        }
	}
	
	IEnumerator Kicking()
	{
        superkick.superKick = true;
        yield return new WaitForSeconds(0.4f);
        superkick.superKick = false;
	}
}
