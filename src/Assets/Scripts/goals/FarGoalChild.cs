using UnityEngine;
using UnityEngine.Events;

public class FarGoalChild : MonoBehaviour
{

	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{

	}
}
