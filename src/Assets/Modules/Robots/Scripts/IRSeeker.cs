/*
 * Simulates an infrared seeker: each run finds "IR Emitter" objects within range and a 240° field
 * of view, checks line of sight, and builds nine direction strengths that fall off with distance
 * and angular offset. It publishes the strongest direction and five sampled strengths through the
 * handler, and keeps seen and occluded segments for DrawViz and the gizmos.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public class IRSeeker : RobotSensor {
	const float maxDistance = 2.6f;
	const float fieldOfView = 240f;
	const float bleedAngle = 60f;
	const int numDirections = 9;

	List<IEnumerable<Vector3>> seenBeacons = new List<IEnumerable<Vector3>>();
	List<IEnumerable<Vector3>> occlusions = new List<IEnumerable<Vector3>>();

	BinderData.IRSeeker handler;
	protected override BinderData.Sensor Handler { get { return handler; } }

    protected override void Init(int channelIndex)
    {
        handler = new BinderData.IRSeeker(channelIndex);
        base.Init(channelIndex);
    }

	protected override void RunSensor() {
		var strengths = new float[numDirections];
		seenBeacons.Clear ();
		occlusions.Clear ();

		var beacons = GameObject.FindGameObjectsWithTag("IR Emitter");
		foreach (GameObject b in beacons) {
			var distance = Vector3.Distance(b.transform.position, transform.position);
			if (distance > maxDistance) continue;
			var angle = VectorHelper.Angle(transform.forward, b.transform.position - transform.position, Vector3.up);
			if (Mathf.Abs(angle) > fieldOfView / 2) continue;

			RaycastHit hit;
			// A beacon is seen if nothing blocks the line or the first hit belongs to this
			// sensor's own hierarchy.
			if (!Physics.Linecast(b.transform.position, transform.position, out hit) || hit.collider.transform.IsChildOf(transform)) {
				seenBeacons.Add(new []{ transform.position, b.transform.position });
				// Strength is 1 at zero distance and 0 at maxDistance, falling with squared
				// distance, e.g. 1.3 gives 1 - 0.25 = 0.75.
				var distanceStrength = Mathf.Lerp(1,0, Math2.Square(distance / maxDistance));

				for (int i=0; i<numDirections; i++) {
					// Direction centers step 26.67° apart from -106.67° to +106.67°, so i = 4
					// faces straight ahead.
					var a = fieldOfView * ((i + 0.5f) / numDirections - 0.5f);
					// A beacon fades linearly to 0 at 60° off a direction's center; Lerp clamps
					// beyond that, and several beacons keep the maximum.
					strengths[i] = Mathf.Max(strengths[i], Mathf.Lerp(distanceStrength, 0, Mathf.Abs(a - angle) / bleedAngle));
				}
			} else {
				occlusions.Add(new []{ hit.point, b.transform.position });
			}
		}

		// Occlusions are shown only when nothing is seen, and then only the one whose beacon is
		// nearest.
		if (seenBeacons.Any()) {
			occlusions.Clear();
		} else if (occlusions.Any()) {
			var closest = occlusions.MinBy (hit => Vector3.Distance(hit.ElementAt(1), transform.position));
			occlusions.Clear();
			occlusions.Add(closest);
		}

		// Direction runs 1 to 9, or 0 with no visible beacon.
		handler.Direction.Value = seenBeacons.Any() ? strengths.MaxIndex() + 1 : 0;
		// The five outputs sample every other direction, scaled to 0–255.
		handler.Strength1.Value = (int)(Mathf.Clamp01(strengths[0]) * 255);
		handler.Strength2.Value = (int)(Mathf.Clamp01(strengths[2]) * 255);
		handler.Strength3.Value = (int)(Mathf.Clamp01(strengths[4]) * 255);
		handler.Strength4.Value = (int)(Mathf.Clamp01(strengths[6]) * 255);
		handler.Strength5.Value = (int)(Mathf.Clamp01(strengths[8]) * 255);
	}

	public void DrawViz(SensorViz graphics) {
		graphics.DrawLines(seenBeacons, new Color(1, 0, 0.3f, 1), 0.005f);
		graphics.DrawLines(occlusions, new Color(1, 0, 0.3f, 0.4f), 0.005f);
	}

	void OnDrawGizmosSelected() {
		foreach (var hit in seenBeacons) {
			Gizmos.color = Color.Lerp(Color.magenta, Color.blue, Vector3.Distance(hit.ElementAt(0), hit.ElementAt(1)) / maxDistance);
			Gizmos.DrawLine(hit.ElementAt(0), hit.ElementAt(1));
		}
		foreach (var b in occlusions) {
			Gizmos.color = Color.grey;
			Gizmos.DrawLine(transform.position, b.ElementAt(0));
			Gizmos.color = Color.black;
			Gizmos.DrawLine(b.ElementAt(0), b.ElementAt(1));
		}
	}
}
