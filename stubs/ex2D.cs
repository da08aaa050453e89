// Stand-in for the ex2D sprite plug-in: nothing is drawn; a sprite keeps the name of the atlas
// element it was set to, a font keeps its text.
using System.Collections.Generic;
using UnityEngine;

public class exAtlas
{
	// A blank atlas: every name asked for becomes one of its elements.
	private List<string> m_Names = new List<string>();

	public int GetIndexByName(string name)
	{
		if (!m_Names.Contains(name)) {
			m_Names.Add(name);
		}
		return m_Names.IndexOf(name);
	}

	public string GetName(int index)
	{
		return m_Names[index];
	}
}

public class exSprite : MonoBehaviour
{
	public exAtlas atlas = new exAtlas();
	public string spriteName;

	public void SetSprite(exAtlas atlas, int index, bool useTextureOffset)
	{
		this.atlas = atlas;
		spriteName = atlas.GetName(index);
	}
}

public class exSpriteFont : MonoBehaviour
{
	public string text = string.Empty;

	public void Commit()
	{
	}
}

public class exSpriteAnimation : MonoBehaviour
{
	public void Play(string name)
	{
	}
}
