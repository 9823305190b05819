using System.Collections.Generic;
using UnityEngine;

// A page of the menu: a button for each choice; a click makes it current.
public abstract class ChooseFromList<T> : MonoBehaviour
{
    public Rect area;
    public GUIStyle buttonStyle;

    protected abstract IEnumerable<T> Choices { get; }
    protected abstract string Label(T choice);
    protected abstract void Choose(T choice);

    private void OnGUI()
    {
        GUILayout.BeginArea(area);
        foreach (var choice in Choices)
        {
            if (GUILayout.Button(Label(choice), buttonStyle))
                Choose(choice);
        }
        GUILayout.EndArea();
    }
}
