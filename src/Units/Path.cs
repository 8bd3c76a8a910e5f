using UnityEngine;

/// <summary>
/// The points an enemy walks through, first to last.
/// </summary>
public class Path : MonoBehaviourAG
{
    public Vector3[] points;
}
