using UnityEngine;

// The match's small on-screen menu; the scene gives it its look. BadgeNotifier hides it while a
// mastery badge's movie plays.
public class SmallMainGUI : MonoBehaviour
{
}
