/*
 * Holds one global flag, SkillsRig, that starts true.
 */
using UnityEngine;
public static class StaticVars{
	public static bool SkillsRig = true;
}
