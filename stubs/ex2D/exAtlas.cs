// Stand-in for the ex2D sprite plug-in's exAtlas asset (no plug-in here): a named list of element names.
using System.Collections.Generic;

public class exAtlas : UnityEngine.Object
{
    public class Element
    {
        public string name;
    }

    public List<Element> elements = new List<Element>();

    /// <summary>Index of the element called name, or -1.</summary>
    public int GetIndexByName(string name)
    {
        return elements.FindIndex(e => e.name == name);
    }
}
