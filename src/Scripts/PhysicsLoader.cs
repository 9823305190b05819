/*
 * On wake, finds the challenge manager and activates each listed object; the coroutine does this
 * immediately, before its only yield.
 */
using UnityEngine;
using System.Collections;

public class PhysicsLoader : MonoBehaviour {
	public GameObject[] acitvationList;
	public ChallengeManager cm;
	
	void Awake()
	{
		cm = (ChallengeManager)FindObjectOfType(typeof(ChallengeManager));
		StartCoroutine( EnableObjects());
	}
	
	IEnumerator EnableObjects(){
		foreach (GameObject obj in acitvationList)
			obj.SetActive(true);
		yield return null;
	}
}
