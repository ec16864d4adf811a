/*
 * Plays a clip from its list by index on the SpriteAnim component, which is looked up on first
 * use; CharacterController plays index 0 when stopping and index 1 when moving.
 */
using ELLATRA;
using PowerTools;
using System.Collections.Generic;
using UnityEngine;

public class SpriteAnimController : MonoBehaviour
{
    [SerializeField]
    private List<AnimationClip> animations;

    SpriteAnim spriteAnim;

    public void PlayAnimationByIndex(int index)
    {
        if (spriteAnim == null)
        {
            spriteAnim = GetComponent<SpriteAnim>();
        }

        spriteAnim.Play(animations[index]);
    }
}
