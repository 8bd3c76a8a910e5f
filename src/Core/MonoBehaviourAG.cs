/*
 * Gives every game behaviour shortcuts that forward straight to its GameObject and Transform; the
 * position, scale and parent properties read and write the Transform on each access. Destroy
 * removes the whole GameObject, and SetActive and OnDestroy are virtual for subclasses to extend.
 */
using UnityEngine;

/// <summary>
/// The game's base behaviour: shortcuts to its object's state and transform.
/// </summary>
public class MonoBehaviourAG : MonoBehaviour
{
    public virtual void SetActive(bool _active) { gameObject.SetActive(_active); }

    public bool activeSelf => gameObject.activeSelf;

    public Vector3 position { get { return transform.position; } set { transform.position = value; } }
    public Vector3 localPosition { get { return transform.localPosition; } set { transform.localPosition = value; } }
    public Vector3 localScale { get { return transform.localScale; } set { transform.localScale = value; } }
    public Transform parent { get { return transform.parent; } set { transform.parent = value; } }

    public void Destroy() { Object.Destroy(gameObject); }

    protected virtual void OnDestroy() { }
}
