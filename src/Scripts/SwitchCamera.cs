using UnityEngine;

// The match's cameras: the one of currentCamera is enabled, the others not.
public class SwitchCamera : MonoBehaviour
{
	public enum eCamera { Main, BirdsEye, CustomView }

	public eCamera currentCamera;
	public Camera[] cameras; // one for each eCamera, in its order

	void Update()
	{
		for (int i = 0; i < cameras.Length; i++)
			cameras[i].enabled = i == (int)currentCamera;
	}
}
