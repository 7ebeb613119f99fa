using UnityEngine;

public class SphereMirror : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
		Vector2[] uvs = GetComponent<MeshFilter>().mesh.uv;

		for(int i = 0; i < uvs.Length; i++)
		{
			// Mirroring U (u to 1-u) makes the texture read correctly from inside; V stays
			// unchanged.
			uvs[i] = new Vector2(1.0f - uvs[i].x, uvs[i].y);
		}

		transform.GetComponent<MeshFilter>().mesh.uv = uvs;
	}

    // Update is called once per frame
    void Update()
    {
        
    }
}
