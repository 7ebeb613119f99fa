using UnityEngine;

/// <summary>Holds the texture of a mini map object.</summary>
public class MiniMapTexture : MonoBehaviour
{
	public Texture m_Texture;
}
