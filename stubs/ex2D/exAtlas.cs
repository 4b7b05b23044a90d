// Stand-in for ex2D's exAtlas: the named elements (sprites) of an atlas; GetIndexByName finds one by name (-1 if absent).
using UnityEngine;

public class exAtlas : ScriptableObject
{
	[System.Serializable]
	public class Element
	{
		public string name;
	}

	public Element[] elements = new Element[0];

	public int GetIndexByName(string name)
	{
		for (int i = 0; i < elements.Length; i++)
			if (elements[i].name == name) return i;
		return -1;
	}
}
