using UnityEngine;

public class SphereMirror : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
		Vector2[] array = GetComponent<MeshFilter>().mesh.uv;

		for(int i = 0; i < array.Length; i++)
		{
			// Mirroring U (u to 1-u) makes the texture read correctly from inside; V stays
			// unchanged.
			array[i] = new Vector2(1.0f - array[i].x, array[i].y);
		}

		transform.GetComponent<MeshFilter>().mesh.uv = array;
	}

    // Update is called once per frame
    void Update()
    {
        
    }
}
