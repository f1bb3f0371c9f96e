using UnityEngine;

public class demo : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}

	/// <summary>
	/// Opens an asset store list in the browser.
	/// </summary>
	public void GoURL_FX()
	{
		Application.OpenURL("https://assetstore.unity.com/lists/allseriesvideogamefxfrommrkirin-22686");
	}

	/// <summary>
	/// Opens another asset store list in the browser.
	/// </summary>
	public void GoURL_Free()
	{
		Application.OpenURL("https://assetstore.unity.com/lists/list-93551");
	}
}
