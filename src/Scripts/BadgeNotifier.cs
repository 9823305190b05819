/*
 * Shows earned achievements as popups chosen by their level, and only while CS2N.showBadges is
 * set. Start subscribes EnqueueAchievement to the session's AchievementEarned event and OnDestroy
 * unsubscribes it. EnqueueAchievement stores each achievement in one of three fields and sets
 * timing, and OnGUI redraws from those fields every frame. A motivation badge slides down from
 * above the screen and back up after a delay. A progress badge opens a centered window, and a
 * mastery badge plays a full-screen movie and then exits to the menu.
 */
#pragma warning disable 168

using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

[RequireComponent(typeof(ChallengeManager))]

public class BadgeNotifier : MonoBehaviour {
	
	public GUIStyle motivationWindowStyle;
	public GUIStyle progressWindowStyle;
	public GUIStyle textStyle;
	public GUIStyle continueButtonStyle;
	public GUIStyle exitButtonStyle;
	
	/// <summary>
	/// Pixels per second, since it is scaled by elapsed Time.time.
	/// </summary>
	private const float slideSpeed = 200;
	/// <summary>
	/// Seconds after a motivation popup opens before it starts sliding back up.
	/// </summary>
	private const float motivationDuration = 4f;
	private const float progressDuration = 3f;
	
	private ChallengeManager challengemanager;
	
	private Achievement motivation_achievement;
	private Achievement progress_achievement;
	private Achievement mastery_achievement;
	
	private MovieTexture movie;
	
	private float startOpenTime, startCloseTime, popupPosition;
	
	void Start() {
		challengemanager = GetComponent<ChallengeManager>();
		
		// With infinite elapsed time both Lerps clamp, so the popup starts fully hidden at
		// -fixedHeight.
		startOpenTime = float.NegativeInfinity;
		startCloseTime = float.NegativeInfinity;

		Session.current.AchievementEarned += EnqueueAchievement;
	}
	
	void OnDestroy() {
		Session.current.AchievementEarned -= EnqueueAchievement;
	}
	
	float currentPopupPosition() {
		// Lerp clamps negative fractions, so the target stays 0 until startCloseTime and then
		// moves to -fixedHeight at slideSpeed. With fixedHeight 100 the slide takes 0.5 s.
		float minVal = Mathf.Lerp(0, -motivationWindowStyle.fixedHeight, (Time.time - startCloseTime) * slideSpeed / motivationWindowStyle.fixedHeight);
		// Dividing elapsed pixels by the distance turns slideSpeed into a Lerp fraction, moving
		// from the saved popupPosition toward the target.
		return Mathf.Lerp(popupPosition, minVal, (Time.time - startOpenTime) * slideSpeed / Mathf.Abs(minVal - popupPosition));
	}

	public bool HasProgressBadge() {
		return progress_achievement != null;
	}
	public bool HasMotivationBadge() {
		return motivation_achievement != null;
	}
	
	void OnGUI() {
		if (CS2N.showBadges) {
			
			if (motivation_achievement != null) {
				Rect box = new Rect((Screen.width - motivationWindowStyle.fixedWidth)/2,
				                    currentPopupPosition(),
				                    motivationWindowStyle.fixedWidth, motivationWindowStyle.fixedHeight);
				GUI.BeginGroup (box, motivationWindowStyle);
				
				var set = LevelInfo.current.achievements.DeRef()
					.Where(badge => badge.GetLevel() == Achievement.Level.Motivation);
				int size = set.Count();
				// With 6 badges and ordinal 5, Skip(2).Take(4) keeps positions 2 to 5. Ordinals
				// below 4 keep the first four.
				if ( size > 4 ) { // we have more than will fit, reduce to four
					if (motivation_achievement.GetOrdinal() >= 4) {
						if (motivation_achievement.GetOrdinal() < size) {
							set = set.Skip(motivation_achievement.GetOrdinal()-3).Take(4);
						} else {
							set = set.Skip(motivation_achievement.GetOrdinal()-4);
						}
					} else {
						set = set.Take(4);
					}
					size = 4;
				}
				int count = 0;
				foreach (var ach in set) {
					if (ach.passed) {
						// Slots are 80 px apart and centered for size icons. count advances for
						// unpassed badges too, so those leave empty slots.
						Rect achbox = new Rect((motivationWindowStyle.fixedWidth - 80*size)/2 + 80 * count,50,70,70);
						GUI.Label(achbox, new GUIContent(ach.icon.GetImage(), ach.slug), GUIStyle.none);
					}
					count++;
				}
					
				string text = motivation_achievement.name;
				// Hovering an icon sets GUI.tooltip to its slug, so a matching slug swaps the
				// caption to the hovered badge's name.
				if (GUI.tooltip.StartsWith("RVW-"))
					text = Session.current.GetAchievementInfo(GUI.tooltip).name;
				
				Vector2 area = textStyle.CalcSize(new GUIContent (text));
				GUI.Label(new Rect ((motivationWindowStyle.fixedWidth - area.x)/2,motivationWindowStyle.fixedHeight + motivationWindowStyle.overflow.bottom, area.x, area.y), text, textStyle);
					
				GUI.EndGroup ();
			}
			
			if (progress_achievement != null) {
				Rect box = new Rect((Screen.width - progressWindowStyle.fixedWidth)/2,
				                    (Screen.height - progressWindowStyle.fixedHeight)/2,
				                    progressWindowStyle.fixedWidth, progressWindowStyle.fixedHeight);
				GUILayout.BeginArea(box, progressWindowStyle);
				
				GUILayout.Space(37);
				GUILayout.BeginHorizontal ();
				GUILayout.FlexibleSpace();
				GUILayout.Label(progress_achievement.icon.GetImage(), GUIStyle.none, GUILayout.Width(230), GUILayout.Height(230));
				GUILayout.FlexibleSpace();
				GUILayout.EndHorizontal ();
				GUILayout.Space(8);
				GUILayout.Label (progress_achievement.name, textStyle);
				
				// The buttons appear only when no mastery is stored. Otherwise the scheduled
				// HideProgress closes this window.
				if (mastery_achievement == null) {
					GUILayout.Space(10);
					GUILayout.BeginHorizontal();
					if (GUILayout.Button(new GUIContent(), continueButtonStyle)) {
						progress_achievement = null;
					}
					GUILayout.FlexibleSpace();
					if (GUILayout.Button(new GUIContent(), exitButtonStyle)) {
						challengemanager.ExitToMenu();
					}
					GUILayout.EndHorizontal();
				}
				
				GUILayout.EndArea();
			} else if (mastery_achievement != null) {
				// Loaded once, on the first frame where mastery is set and no progress window is
				// showing, because this is an else-if.
				if (movie == null) {
					movie = Resources.Load<MovieTexture>(((ResourceImage)mastery_achievement.icon).src);
					movie.loop = false;
					AudioSource source = GameObject.Find("Camera").GetComponent<AudioSource>();
					source.clip = movie.audioClip;
					movie.Play();
					source.Play();
				}
				
				if (movie.isPlaying) {
					GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height), movie, ScaleMode.StretchToFill);
				} else {
					// When the movie stops playing, the game leaves to the menu.
					challengemanager.ExitToMenu();
				}
			}
		}
	}
	
	public void EnqueueAchievement(Achievement ach) {
		if (ach == null) {
			return;
		}
		if (CS2N.showBadges) {
			switch (ach.GetLevel()) {
			case Achievement.Level.Motivation:
				motivation_achievement = ach;
				// Saving the current position lets a new badge continue from wherever a running
				// slide is.
				popupPosition = currentPopupPosition();
				startOpenTime = Time.time;
				startCloseTime = Time.time + motivationDuration;
				break;
			case Achievement.Level.Progress:
				progress_achievement = ach;
				// A progress window closes by itself only if a mastery is already waiting.
				// Otherwise it waits for a button press.
				if (mastery_achievement != null)
					Invoke("HideProgress", progressDuration);
				break;
			case Achievement.Level.Mastery:
				// Other GUI and camera switching are disabled before the mastery movie runs.
				mastery_achievement = ach;
				((SmallMainGUI)FindObjectOfType(typeof(SmallMainGUI))).enabled = false;
				((SwitchCamera)FindObjectOfType(typeof(SwitchCamera))).enabled = false;
				if (progress_achievement != null)
					Invoke("HideProgress", progressDuration);
				break;
			}
		}
	}
	
	public void HideProgress() {
		// Both level cases can schedule this call, so cancelling stops a leftover call from hiding
		// a later progress badge too early.
		CancelInvoke("HideProgress");
		progress_achievement = null;
	}
}
