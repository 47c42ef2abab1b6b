// Stand-in for the ex2D sprite plugin (a renderer that is not here): exSprite keeps the atlas,
// frame, scale and size that the scripts set and read; exAtlas hands out blank frames by name.
// Nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(Renderer))]
public class exSprite : MonoBehaviour
{
    public exAtlas atlas;
    public int index;
    public Vector2 scale = new Vector2(1, 1);
    public float width;
    public float height;

    public void SetSprite(exAtlas atlas, int index)
    {
        this.atlas = atlas;
        this.index = index;
    }

    public void SetSprite(exAtlas atlas, int index, bool useTrimInfo)
    {
        SetSprite(atlas, index);
    }
}

public class exAtlas
{
    readonly List<string> names = new List<string>();

    public int GetIndexByName(string name)
    {
        if (!names.Contains(name))
            names.Add(name);
        return names.IndexOf(name);
    }

    public string GetName(int index)
    {
        return names[index];
    }
}
