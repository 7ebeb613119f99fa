using UnityEngine;

/// <summary>
/// Both Unity callbacks are empty, so attaching this changes no behaviour.
/// </summary>
public class FurnitureController : MonoBehaviour
{
	// Start is called before the first frame update
	void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
