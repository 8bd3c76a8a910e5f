/// <summary>
/// Checks that inspector references were assigned.
/// </summary>
public static class Assert
{
    public static void IsAssigned(object _value)
    {
        var unityObject = _value as UnityEngine.Object;
        if (_value == null || (!ReferenceEquals(unityObject, null) && unityObject == null))
            throw new System.ArgumentNullException(nameof(_value), "A required reference is not assigned.");
    }
}
