using System;
using UnityEngine;
using UnityScript.Lang;
using Object = UnityEngine.Object;

[Serializable]
public class JSplayVideo : MonoBehaviour
{
	public JSplayVideo()
	{
	}

	public virtual void Start()
	{
		// Play is invoked by name at runtime, so the texture's actual type must expose a Play
		// method.
		UnityRuntimeServices.Invoke(this.renderer.material.mainTexture, "Play", new object[0], typeof(MonoBehaviour));
		// The name string must match the NextScene method exactly; a renamed method breaks the
		// scene change.
		this.Invoke("NextScene", 4f);
	}

	public virtual void NextScene()
	{
		Application.LoadLevel(1);
	}

	public virtual void Main()
	{
	}
}
