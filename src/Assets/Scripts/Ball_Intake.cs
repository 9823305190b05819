/*
 * Holds a row of balls in slots along the intake, moves them with a tread joint and releases them
 * forward, while drawing a predicted launch arc and a power slider. Balls whose colliders overlap
 * the trigger are counted in contained, and each FixedUpdate offers them to Hold while the tread
 * runs forward; Hold puts a ball in the first empty slot of holding. FixedUpdate then compares
 * tread travel with treadOffset to shift the slots by one ball width, and pins every held ball to
 * its slot position. GetData, HasData and PutData exchange the tread offset and the held object
 * IDs with another copy of the component.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;

[RequireComponent(typeof(Collider))]
public class IntakeLauncher : MonoBehaviour, ComponentPuppet, ComponentSerializer, IHoldObject
{
    public float ballWidth;
    public float maxVelocity = 4;
    Bounds[] goals;
    public Rigidbody[] holding;
    public RobotJoint tread;
	public float treadPositionScale;
	
    private LineRenderer line;
    private bool ballSet;
    public Transform ballSetter;
    private bool showTrajec = false;
    private bool lockCams = false;
    private MouseOrbitImproved camThree;
    private BirdsEyeCamera camTwo;
	public float ejectForce;

    private bool inMenu;
    private bool checkOnce;

    private float ejectVelocity;
    public RobotMotor intakeMotor;
    private float intakeCommand;
    private float slideCommand;
    private float slideNum = 100;
    public float platformMaxPower = 100;

    TrajectoryVIZ tv;

    float treadOffset;

    private Dictionary<Rigidbody, int> contained = new Dictionary<Rigidbody, int>();

    public Rect slideBGRect;
    public Rect sliderRect;
    public GUIStyle slideButton;
    public GUIStyle slideBG;
    public GUIStyle slideLine;
    public GUIStyle lableStyle;


    public string GetDataName()
    {
        return this.name + ":Intake";
    }

	/// <summary>
	/// Snapshot of the last values handed out by GetData. HasData compares the live state against
	/// it, so it keeps reporting a change until the next GetData call.
	/// </summary>
	float puppetTreadOffset = 0;
	int[] puppetObj = new int[0];
    public bool HasData()
    {
		// An empty slot is encoded as -1 and a filled one as its SharedObjectProperties.ID, giving
		// one entry per slot.
		return puppetTreadOffset != treadOffset || !puppetObj.SequenceEqual(holding.Select((h) => h == null ? -1 : h.GetComponent<SharedObjectProperties>().ID));
    }

    public object GetData()
    {
		Hashtable result = new Hashtable();
		puppetTreadOffset = treadOffset;
		result.Add("trOff", treadOffset);
		puppetObj = holding.Select((h) => h == null ? -1 : h.GetComponent<SharedObjectProperties>().ID).ToArray();
		result.Add("objId", puppetObj);
        return result;
    }

    public void PutData(object data)
    {
		Hashtable table = (Hashtable)data;
		// Current holders are released before the array is replaced, so a ball missing from the
		// new data is not left owned by this intake.
		foreach (var h in holding)
			if (h != null)
				h.GetComponent<HeldObject>().owner = null;
		var objIds = (int[])table["objId"];
		IEnumerable<SharedObjectProperties> sharedObjs = FindObjectsOfType(typeof(SharedObjectProperties)).Cast<SharedObjectProperties>();
		// Each ID is matched to the first scene object with that ID, and First throws if none
		// matches; -1 stays an empty slot.
		holding = objIds.Select(i => i < 0 ? null : sharedObjs.First(so => so.ID == i).rigidbody).ToArray();
		foreach (var h in holding)
			if (h != null)
				h.GetComponent<HeldObject>().owner = transform;
    }

    private Vector3 GetBallPosition(int idx)
    {
        // Center of intake wheels
        // plus distance brought up by the tread (based on bind position, and treadOffset)
        // plus fixed offset to the specific ball
        var forward = treadPositionScale * tread.Position - treadOffset + ballWidth * idx;
        return transform.position - transform.forward * forward;
    }

    void Awake()
    {
		// Without a TrajectoryVIZ in the scene, the arc stays hidden.
		tv = (TrajectoryVIZ)FindObjectOfType(typeof(TrajectoryVIZ));
		if (tv != null)
			showTrajec = tv.isShowing;
		
		line = GetComponent<LineRenderer>();
		
		if (!checkOnce)
		{
			// A scene whose name contains "menu", in any letter case, hides both the arc and the
			// slider.
			inMenu = (Application.loadedLevelName.ToLower().Contains("menu"));
			checkOnce = true;
		}
		
		camThree = (MouseOrbitImproved)FindObjectOfType(typeof(MouseOrbitImproved));
		camTwo = (BirdsEyeCamera)FindObjectOfType(typeof(BirdsEyeCamera));
		slideNum = platformMaxPower;
    }

    public IEnumerable<Rigidbody> Held { get { return holding.Where(h => h != null); } }

    public bool IsAccepting()
    {
        // An empty holding array gives false. Otherwise the tread must be moving forward and slot
        // 0 must be free, which is the same test FixedUpdate uses before it offers balls to Hold.
        return
            tread.IsMoving && tread.Velocity > 0 &&
            holding.Length > 0 && !holding[0];
    }

    public bool Hold(Rigidbody c)
    {
        if (c == null)
            return false;
        if (!c.CompareTag("Grabbable"))
            return false;
        // An object that is already held returns true without taking a second slot.
        if (holding.Contains(c)) // player object which is held
            return true;
        // A positive eject velocity pushes the ball forward instead of taking it.
        if( ejectVelocity > 0 )
		{
			c.rigidbody.velocity += transform.forward * ejectVelocity;
			return false;
		}
		// While the intake is idle, only an object named "preload" can be taken.
		if (ejectVelocity == 0 && c.transform.name != "preload")
			return false;
			    
        // Get the first valid slot
        IEnumerable<int> validBalls = Enumerable.Range(0, holding.Length).Where(i => holding[i] == null);
        // If there is no valid slot, return
        if (!validBalls.Any()) return false;

        // Modify the first valid slot
        int idx = validBalls.First();
        holding[idx] = c;
        // Setting owner hands the ball to this transform. PutData and the release paths set it
        // back to null.
        c.GetComponent<HeldObject>().owner = transform;

        return true;
    }

    // in fixed update, move any sucked in objects
    // move any held objects
    // shift if necessary
    void FixedUpdate()
    {
        intakeCommand = intakeMotor.command;     
        // Keeps the motor command only when it is negative, or NaN (the only value unequal to
        // itself). Any zero or positive command becomes 0.
        intakeCommand = intakeCommand != intakeCommand || intakeCommand < 0 ? intakeCommand : 0;
        // The command is scaled by maxVelocity relative to platformMaxPower's share of
        // RobotMotor.maxPower. For example, if platformMaxPower equals RobotMotor.maxPower, a
        // command of -0.5 gives -0.5 * maxVelocity.
        this.ejectVelocity = this.intakeCommand * this.maxVelocity / (this.platformMaxPower / RobotMotor.maxPower);
        
		// The arc starts at the front ball. ballSet is not cleared in this class, so after the
		// first ball the setter stays at the last front-ball position.
		if (holding.First() != null)
		{
			ballSet = true;

			ballSetter.position = holding.First().position;
		}

		if (!ballSet && holding.First() == null)
			ballSetter.position = this.transform.position;
		
		if (tv != null)
			showTrajec = tv.isShowing;
		else
			showTrajec = false;
		
		if (showTrajec && !inMenu)
		{
			line.enabled = true;
			// Example: slideNum 50 with platformMaxPower 100 and maxVelocity 4 gives a launch
			// speed of 2.
			slideCommand = (slideNum/platformMaxPower)*maxVelocity;
			ShowTrajectory(ballSetter.position);
		}
		else {
			line.enabled = false;
	    }

        if (tread.IsMoving && tread.Velocity > 0)
        {
            foreach (var c in contained.Keys)
            {
                // Balls are offered only while slot 0 is empty. Once one lands there, the other
                // overlapping balls are skipped for this step.
                if (holding[0] == null)
                    Hold(c);
            }
        }

        // While nothing is held, the offset follows the tread, so relative travel reads zero and
        // no shift fires.
        if (!holding.Any(g => g != null))
            treadOffset = tread.Position*treadPositionScale;

        // Shift balls
        if (tread != null)
        {
            // Example with ballWidth 0.1: a relative travel of 0.06 exceeds 0.05, so the offset
            // grows by 0.1 and the travel becomes -0.04.
            if (tread.Position*treadPositionScale - treadOffset > ballWidth / 2)
            {
                Debug.Log("Shift Right");
                if (holding.Last() == null)
                {
                    holding.ShiftRight(1);
                    treadOffset += ballWidth;
                }
                else
                {
                    // When the last slot is occupied the balls do not shift, but the offset still
                    // advances.
                    treadOffset += ballWidth;
                }
            }
            else if (tread.Position*treadPositionScale - treadOffset < -ballWidth / 2)
            {
                Debug.Log("Shift Left");
                // The front ball gets an ejectForce impulse forward and is released before the
                // slots shift.
                if (holding.First() != null)
                {
                    holding.First().AddForce(transform.forward * ejectForce, ForceMode.Impulse);
                    holding.First().GetComponent<HeldObject>().owner = null;
                }
                holding.ShiftLeft(1);
                treadOffset -= ballWidth;
            }
		
		   // A positive eject velocity also releases the front ball each step and moves the offset
		   // back one width.
		   if ( ejectVelocity > 0 && holding.First() != null )
		   {
				holding.First().rigidbody.velocity += transform.forward * ejectVelocity;
				holding.First().GetComponent<HeldObject>().owner = null;
				holding.ShiftLeft(1);
				treadOffset -= ballWidth;
			}
        }

        // Each held ball is pinned to its slot every physics step, and its velocities are zeroed
        // so the physics engine does not carry it off.
        int i = 0;
        foreach (Rigidbody ball in holding)
        {
            if (ball != null)
            {
                ball.transform.position = GetBallPosition(i);
                ball.transform.rotation = transform.rotation;
                ball.velocity = Vector3.zero;
                ball.angularVelocity = Vector3.zero;
            }
            i++;
        }
    }

    void OnTriggerEnter(Collider c)
    {
        // Only tagged rigidbodies that carry a Ball component are tracked.
        if (c.attachedRigidbody != null && c.attachedRigidbody.CompareTag("Grabbable") && c.transform.GetComponent<Ball>())
        {
            // A body may have several colliders, so entries are counted per rigidbody and removed
            // only when the count falls to zero.
            if (contained.ContainsKey(c.attachedRigidbody))
                contained[c.attachedRigidbody]++;
            else
            {
                contained.Add(c.attachedRigidbody, 1);
                Debug.Log("Enter: " + c.attachedRigidbody.name);
            }
        }
    }

    void OnTriggerExit(Collider c)
    {
        if (c.attachedRigidbody != null && contained.ContainsKey(c.attachedRigidbody))
        {
            contained[c.attachedRigidbody]--;
            if (contained[c.attachedRigidbody] <= 0)
            {
                contained.Remove(c.attachedRigidbody);
                Debug.Log("Exit: " + c.attachedRigidbody.name);
            }
        }
    }

    public float distanceForCast = 0.019f;
    private void ShowTrajectory(Vector3 startingPos)
    {
        Vector3 currentPos = startingPos;
        int countMax = 100;
		line.SetVertexCount(countMax);
        // The arc launches along forward at slideCommand, the speed chosen on the slider.
        Vector3 vel = transform.forward * slideCommand;
        Vector3 accel = Physics.gravity;

		hasHit = false;
        for (int i = 0; i < countMax; i++)
        {
            line.SetPosition(i, currentPos);
            // Euler steps using the frame's Time.deltaTime, up to 100 points.
            vel += Physics.gravity * Time.deltaTime;
            currentPos += vel * Time.deltaTime;
			RaycastHit hit;
			// A short forward raycast of distanceForCast stops the arc at the first non-trigger
			// collider. hasHit keeps a later hit from cutting the arc again.
			if (!hasHit && Physics.Raycast(currentPos, transform.forward, out hit, distanceForCast) && !hit.collider.isTrigger)
			{
				// Lowering countMax ends the loop after one more pass, which fills the last of the
				// i + 2 vertices.
				countMax = i +2; //breaks prior to reaching this point
				line.SetVertexCount(i + 2);
				hasHit = true;
			}
        }
    }
	
	bool hasHit = false;

    void OnGUI(){
		if (!inMenu)
		{
			if(showTrajec)
			{
				GUILayout.BeginArea(slideBGRect, slideBG);
				GUILayout.BeginHorizontal();
				GUILayout.Label(Mathf.Round(slideNum).ToString(), lableStyle);
				GUILayout.EndHorizontal();
				GUILayout.EndArea();
				// The slider runs from platformMaxPower at the top down to 0.
				slideNum = GUI.VerticalSlider(sliderRect, slideNum, platformMaxPower, 0, slideLine, slideButton);	
				
				// Arrow-key releases step the value by 1, and it stays within 0..platformMaxPower.
				if (Event.current.type == EventType.KeyUp && Event.current.keyCode == KeyCode.UpArrow && slideNum < platformMaxPower)
				{
					slideNum = slideNum + 1;
				}
				
				if (Event.current.type == EventType.KeyUp && Event.current.keyCode == KeyCode.DownArrow && slideNum > 0)
				{
					slideNum = slideNum - 1;
				}

                Vector3 mousePosition = Input.mousePosition;
                // Input.mousePosition has its origin at the bottom-left, so this test covers the
                // area above and to the right of fixed pixel thresholds. Camera movement is frozen
                // while the cursor is there.
                if (mousePosition.x >= 715.0f && mousePosition.y >= 330.0f){
                    camTwo.xSpeed = 0.0f;
                    camTwo.zSpeed = 0.0f;
                    camThree.xSpeed = 0.0f;
                    camThree.ySpeed = 0.0f;
                }
                else{
                    lockCams = false;
                    camTwo.xSpeed = 2.0f;
                    camTwo.zSpeed = 2.0f;
                    camThree.xSpeed = 200.0f;
                    camThree.ySpeed = -200.0f;
                }
			}
			else
			{
				// With the arc hidden, both cameras go back to their default speeds.
				lockCams = false;
				camTwo.xSpeed = 2.0f;
				camTwo.zSpeed = 2.0f;
				camThree.xSpeed = 200.0f;
				camThree.ySpeed = -200.0f;
			}
		}
	}
}
