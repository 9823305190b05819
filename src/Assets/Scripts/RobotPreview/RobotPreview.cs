/*
 * Shows the selected robot in a preview with an orbiting camera and a list of its motor and sensor
 * ports. Update caches the robot name and platform and, whenever either differs from
 * RobotInfo.current or PlatformInfo.current, rebuilds: the old model and arrows are destroyed, the
 * model is spawned inert and centered, port labels are gathered and joint arrows placed. OnGUI
 * reads the gathered labels, lists them and marks the hovered device on screen. After hoverDelay
 * seconds without interaction the camera spins on its own.
 */
using UnityEngine;
using System.Linq;
using System;
using System.Collections.Generic;

public class RobotPreview : MonoBehaviour {
	public float distanceScale = 1.25f;
	public float cameraAngle = 30;
	public float rotationSpeed = 40;
	public MouseOrbitImproved previewCamera;
	public bool showPorts = true;
	public bool inGameCamera = false;
	
	public GUISkin skin;
	public GUIStyle backgroundStyle;
	public GUIStyle anatomyTextStyle;
	public GUIStyle portTitleStyle;
	public Texture2D anatomyHighlight;
	public GameObject forwardArrow, backwardArrow, doubleArrow;
	public Texture2D rotateOverlay;
	public Rect rotateOverlayRect;
	
	private GameObject currentRobot;
	private string currentRobotType;
	private TPlatformType currentPlatform;
	private Vector2 scroll = Vector2.zero;
	private DeviceInfo[] infos = new DeviceInfo[0];
	private List<GameObject> arrows = new List<GameObject>();

    public Rect rect;

	void Update() {
		// The orbit control follows the cursor only while no button is held, so a drag that leaves
		// the view keeps working.
		if (!Input.GetMouseButton(0)) {
			// Enable Orbit Camera if the mouse is in preview area
			Rect camRect = previewCamera.camera.pixelRect;
			previewCamera.enabled = camRect.Contains(Input.mousePosition);
		}
		
		if (currentRobotType != RobotInfo.current.name || currentPlatform != PlatformInfo.current.id) {
			currentRobotType = RobotInfo.current.name;
			currentPlatform = PlatformInfo.current.id;
			if (currentRobot != null) {
				Destroy(currentRobot);
			}

			// Destroy all existing arrow gameObjects
			arrows.ForEach(Destroy); arrows.Clear();
			
			var model = RobotInfo.current.model.Load();
			Bounds bounds = model.CalculateBounds();
			// Offsetting by the bounds center puts the model's bounds at the origin; the in-game
			// camera shifts it one unit lower.
			if (!inGameCamera)
				currentRobot = (GameObject)Instantiate(model, -bounds.center, Quaternion.identity);
			else
				currentRobot = (GameObject)Instantiate(model, -bounds.center - Vector3.up, Quaternion.identity);
			currentRobot.GetComponent<RobotControl>().Deactivate();
			currentRobot.GetComponent<RobotControl>().turnOffPhysics();
			
			var motorPorts = PlatformInfo.current.ports.Where(p => p.type == RobotInfo.Device.Type.motor).ToArray();
			var motorInfos = currentRobot.FindComponentsInDescendents<RobotMotor>()
				.Select(m =>
	        {
            // Motors with no entry or no connection for the current platform yield null and are
            // filtered out below.
            var dinfo = RobotInfo.current.motors.Lookup(m.name);
            if (dinfo == null) return null;
        var cinfo = dinfo.connections.FirstOrDefault(s => s.platform == PlatformInfo.current.id);
        if (cinfo == null) return null;
        var pinfo = motorPorts.Lookup(cinfo.port);
					return new DeviceInfo {
						text = m.name + ": " + pinfo.desc, 
						position = m.transform.position,
						order = pinfo.binderChannel
					};
				})
				.Where(di => di != null)
				.OrderBy(di => di.order);
			var sensorPorts = PlatformInfo.current.ports.Where(p => p.type == RobotInfo.Device.Type.sensor);
			var sensorInfos = currentRobot.FindComponentsInDescendents<RobotSensor>()
				.Select(s =>
	        {
            var dinfo = RobotInfo.current.sensors.Lookup(s.name);
            if (dinfo == null) return null;
        var cinfo = dinfo.connections.FirstOrDefault(c => c.platform == PlatformInfo.current.id);
        if (cinfo == null) return null;
        var pinfo = sensorPorts.Lookup(cinfo.port);
					return new DeviceInfo {
						text = s.name + ": " + pinfo.desc, 
						position = s.transform.position,
						order = pinfo.binderChannel
					};
				})
				.Where(di => di != null)
				.OrderBy(d => d.order);
			
			// Motors come before all sensors, each group sorted by binderChannel.
			infos = motorInfos.Concat(sensorInfos).ToArray();
			
			// Only enabled joints in active objects with a nonzero axis get an arrow.
			foreach (var joint in currentRobot.FindComponentsInDescendents<RobotJoint>().Where(j => j.enabled && j.gameObject.activeInHierarchy)) {
				if (joint.Axis != Vector3.zero) {
					Vector3 axis = joint.transform.rotation * joint.Axis;
					GameObject arrow;
					switch (joint.JointType) {
					case RobotJoint.Type.Prismatic:
						arrow = doubleArrow;
						break;
					case RobotJoint.Type.Rotational:
					default:
						// For world axis (x, y, z) the candidates are x, -z and y; the one with
						// largest magnitude picks the arrow by sign, e.g. axis (0,0,1) gives -1
						// and the backward arrow.
						var y = new float[] {Vector3.Cross(Vector3.forward, axis).y, Vector3.Cross(Vector3.right, axis).y, Vector3.Cross(Vector3.right, axis).z} .MaxBy(Mathf.Abs);
						 
						if (y > 0) arrow = forwardArrow;
						else arrow = backwardArrow;
						break;
					}
					
					if (arrow) {
						// Rotated so the arrow's forward points along the joint axis.
						GameObject gameObject = (GameObject)Instantiate(arrow, joint.transform.position, Quaternion.FromToRotation(Vector3.forward, axis));
						gameObject.name += " (" + joint.name + ")";
						arrows.Add(gameObject);
					}
				}
			}
			
			bounds.center = Vector3.zero;
			previewCamera.Target = transform;
			// Distance is the bounds diagonal times distanceScale, e.g. 2 × 1.25 = 2.5, and equal
			// min and max lock the zoom.
			previewCamera.distance = bounds.size.magnitude * distanceScale;
			previewCamera.distanceMin = previewCamera.distance;
			previewCamera.distanceMax = previewCamera.distance;
			// enable / disable
			previewCamera.enabled = true;
			scroll = Vector2.zero;
		}
		
		// A press with the orbit control on resets the idle timer; after hoverDelay seconds the
		// camera yaws at rotationSpeed and eases pitch to cameraAngle. Once spinning, hovering
		// alone no longer resets the timer.
		if (previewCamera.enabled && Input.GetMouseButton(0)) {
			hoverTime = Time.time;
		} else if (Time.time > hoverTime + hoverDelay) {
			previewCamera.x += Time.deltaTime * rotationSpeed;
			previewCamera.y = Mathf.MoveTowardsAngle(previewCamera.y, cameraAngle, rotationSpeed * Time.deltaTime);
			previewCamera.LateUpdate();
		} else if (rect.Contains(GUIUtility2.ScreenToGUIPoint(Input.mousePosition)) || previewCamera.camera.pixelRect.Contains(Input.mousePosition)) {
			hoverTime = Time.time;
		}
	}

	void OnGUI() {
		// All controls are disabled while the achievement window is drawn.
		GUI.enabled = !MenuNavigation.bDrawAchievementWindow;
		GUI.depth = -5;
		GUI.skin = skin;
		Vector3? position = null;
		
		GUILayout.BeginArea(rect, backgroundStyle);
		GUILayout.Label("MOTOR AND SENSOR PORTS:", portTitleStyle);
		
		if (MenuNavigation.bDrawAchievementWindow == false && showPorts) {
			scroll = GUILayout.BeginScrollView(scroll);
			
			GUILayout.FlexibleSpace();
			foreach (var info in infos) {
				GUILayout.Label(info.text, anatomyTextStyle);
				
				// When no control holds the mouse, hovering a label selects its device's world
				// position for the highlight.
				if (GUIUtility.hotControl == 0) {
					if (GUILayoutUtility.GetLastRect().Contains(Event.current.mousePosition)) {
						position = info.position;
					}
				}
			}
			GUILayout.FlexibleSpace();
			
			GUILayout.EndScrollView();
		}
		GUILayout.EndArea();

		if (previewCamera.enabled) {
			GUI.Label(rotateOverlayRect, rotateOverlay);
		}

		if (position != null) {
			Vector3 v;
			// Projects the world position through the preview camera, converts twice into GUI
			// coordinates, then centers the highlight there.
			v = GUIUtility2.ScreenToGUIPoint(previewCamera.camera.WorldToScreenPoint(position.Value));
			v = GUIUtility.ScreenToGUIPoint(v);
			GUI.Label(new Rect(v.x - anatomyHighlight.width / 2, v.y - anatomyHighlight.height / 2, anatomyHighlight.width, anatomyHighlight.height), anatomyHighlight, GUIStyle.none);
		}
	}

	private void OnEnable() {
		if (inGameCamera && currentRobot != null) // enable/disable the current robot to force it to recalculate its ports
			currentRobot.active = true;
	}

	private void OnDisable() {
		if (inGameCamera && currentRobot != null) // enable/disable the current robot to force it to recalculate its ports
			currentRobot.active = false;
	}

	/// <summary>
	/// Starting at float.MinValue lets auto-rotation begin at once.
	/// </summary>
	float hoverTime = float.MinValue;
	public float hoverDelay = 2;

	class DeviceInfo
	{
		public string text;
		public Vector3 position;
		public int order;
	}
}
