/*
 * Component that only holds an assignable array of SpriteAnimatorEvent entries.
 */
using UnityEngine;

public class SpriteAnimationContainer : MonoBehaviourAG
{
    public SpriteAnimatorEvent[] animations;
}
