/*
 * Stores a sprite, a shared mesh and a shared material array as a Unity asset and exposes each
 * through a read-only property.
 */
namespace Anima2D {
	using UnityEngine;

	public class SpriteMesh : ScriptableObject
	{
		public const int api_version = 3;

		[SerializeField][HideInInspector]
		private int m_ApiVersion;

		[SerializeField]
		[UnityEngine.Serialization.FormerlySerializedAs("sprite")]
		private Sprite m_Sprite;

		[SerializeField]
		private Mesh m_SharedMesh;

		[SerializeField]
		private Material[] m_SharedMaterials;

		public Sprite sprite
		{
			get
			{ 
				return m_Sprite;
			}
		}

		public Mesh sharedMesh
		{
			get
			{ 
				return m_SharedMesh;
			}
		}

		public Material[] sharedMaterials
		{
			get
			{ 
				return m_SharedMaterials;
			}
		}
	}
}
