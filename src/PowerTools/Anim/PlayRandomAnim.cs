/*
 * On Start, plays a random clip from m_anims through the first SpriteAnim found in its children,
 * inactive ones included. SetClip ignores out-of-range indexes.
 */
using UnityEngine;

namespace PowerTools.Anim
{
    public class PlayRandomAnim : MonoBehaviour
    {
        public AnimationClip[] m_anims;

        void  Start() 
        {
            // Integer Random.Range excludes the upper bound. An empty array gives 0, which SetClip
            // rejects.
            SetClip(Random.Range(0, m_anims.Length));
        }

        public void SetClip(int index)
        {
            var spriteAnim = GetComponentInChildren<SpriteAnim>(true);
            
            if (spriteAnim != null && index >= 0 && index < m_anims.Length)
            {
                spriteAnim.Play(m_anims[index], 1f);
            }
        }
    }
}
