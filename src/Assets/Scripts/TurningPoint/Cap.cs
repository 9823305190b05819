using UnityEngine;

// A Turning Point cap: one face red, the other blue; it scores for the alliance whose face is up.
public class Cap : MonoBehaviour
{
    public AllianceColor topColor = AllianceColor.Red; // the face on the cap's own up
    public bool lost;
    public bool capped;
    public bool isColliding;

    public AllianceColor getColor() {
        float up = Vector3.Dot(transform.up, Vector3.up);
        // An absolute dot under 0.5 means the cap's up is more than 60 degrees from vertical.
        if (Mathf.Abs(up) < 0.5f) // on its edge
            return AllianceColor.None;
        if (up > 0)
            return topColor;
        return topColor == AllianceColor.Red ? AllianceColor.Blue : AllianceColor.Red;
    }

    // The euler angles that lay the cap flat with the same face up.
    public Vector3 flatAngles {
        // Pitch 180 keeps an upside down cap upside down. Only the yaw is kept.
        get { return new Vector3(Vector3.Dot(transform.up, Vector3.up) < 0 ? 180 : 0, transform.eulerAngles.y, 0); }
    }
}
