using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Localized texts by key; GetInstance hands back the DYLLocalization.
/// </summary>
public abstract class Localization : MonoSingletonPersistent<Localization>
{
    public abstract string GetValue(string _key);
}

/// <summary>
/// Texts read from Resources/Localization.txt, one key=value a line; an unknown key gives null.
/// </summary>
public class DYLLocalization : Localization
{
    private Dictionary<string, string> _values;

    public override string GetValue(string _key)
    {
        if (_values == null) Load();
        string value;
        return _key != null && _values.TryGetValue(_key, out value) ? value : null;
    }

    private void Load()
    {
        _values = new Dictionary<string, string>();
        var asset = Resources.Load("Localization") as TextAsset;
        if (asset == null) return;
        foreach (var line in asset.text.Split('\n'))
        {
            var split = line.IndexOf('=');
            if (split > 0) _values[line.Substring(0, split).Trim()] = line.Substring(split + 1).TrimEnd('\r');
        }
    }
}
