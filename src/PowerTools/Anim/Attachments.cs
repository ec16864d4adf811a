/*
 * Each LateUpdate, hands every listed transform and its array index to
 * SpriteAnimNodes.SetTransformFromNode, fetching that required component the first time it is
 * needed.
 */
using UnityEngine;

namespace PowerTools.Anim
{
	[RequireComponent(typeof(SpriteAnimNodes))]
	public class Attachments : MonoBehaviour
	{
		[Tooltip("Add the name of child game object to attach to each SpriteAnim Node")]
		public Transform[] m_attachments;

		private SpriteAnimNodes m_nodes;

		void LateUpdate()
		{
			if (m_nodes == null)
			{ 
				m_nodes = GetComponent<SpriteAnimNodes>();
			}

			for(int i = 0; i < m_attachments.Length; i++)
			{
				m_nodes.SetTransformFromNode(m_attachments[i], i);
			}
		}
	}
}
