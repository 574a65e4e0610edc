using UnityEngine;

/// <summary>
/// Adds nothing to GUIAnimSystem; both Unity messages are empty.
/// </summary>
public class GEAnimSystem : GUIAnimSystem 
{	
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
}
