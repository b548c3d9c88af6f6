/*
 * Plays this object's material texture through a late-bound "Play" call, then loads scene index 1
 * four seconds later.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class JSplayVideo : MonoBehaviour
{
	public virtual void Start()
	{
		UnityRuntimeServices.Invoke(renderer.material.mainTexture, "Play", new object[0], typeof(MonoBehaviour));
		Invoke("NextScene", 4f);
	}

	public virtual void NextScene()
	{
		Application.LoadLevel(1);
	}

	public virtual void Main()
	{
	}
}
