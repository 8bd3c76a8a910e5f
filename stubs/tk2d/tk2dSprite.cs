// Stand-in for 2D Toolkit: sprites, clipped sprites and text meshes.
using System;
using UnityEngine;

public partial class tk2dBaseSprite : MonoBehaviourAG
{
    public Color color = Color.white;
    public string spriteName;
    // The sprite names the sprite's collection holds (set by the scene).
    public string[] spriteNames = new string[0];

    public void SetAlpha(float _a) { color.a = _a; }
    public void SetSpriteByID(string _id, string _fallbackId) { spriteName = Array.IndexOf(spriteNames, _id) >= 0 ? _id : _fallbackId; }
}

public partial class tk2dSprite : tk2dBaseSprite { }

public partial class tk2dClippedSprite : tk2dSprite { public Vector2 clipTopRight = Vector2.one; }

public partial class tk2dTextMesh : MonoBehaviourAG
{
    public string text = "";
    /// <summary>
    /// Does nothing here; in 2D Toolkit, Commit rebuilds the mesh after the text changes.
    /// </summary>
    public void Commit() { }
    public void SetAlpha(float _a) { }
}

public partial class tk2dUIItem : MonoBehaviourAG
{
    public event Action OnClick;
    public event Action<tk2dUIItem> OnClickUIItem;

    public void SimulateClick()
    {
        if (OnClick != null) OnClick();
        if (OnClickUIItem != null) OnClickUIItem(this);
    }
}

public partial class tk2dSwitchCollectionsByPlatform { public static bool usedHighResTextures; }
