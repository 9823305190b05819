using SXML;
using UnityEngine;

// An image among the game's Resources, at src.
public class ResourceImage : IImage
{
	public string src;

	public Texture2D GetImage()
	{
		return Resources.Load<Texture2D>(src);
	}
}
