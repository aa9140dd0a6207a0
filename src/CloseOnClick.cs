using UnityEngine;

public class CloseOnClick : MonoBehaviour
{
	// Use this for initialization
	public void Start () 
    {
	
	}
	
	public void OnClick()
	{
		// Only hides the object; calling OnClick again later does nothing more.
		gameObject.SetActive(false);
	}
}
