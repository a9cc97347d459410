/*
 * Serializable record tying a conversation name to a scene object and XML asset.
 */
using UnityEngine;

[System.Serializable]
public class ConversationData
{
	
	public string name;
	public GameObject location;
	public TextAsset XMLFile;
	
}
