using UnityEngine;

/// <summary>
/// A camera that stays where it stands and looks at its target.
/// </summary>
public class FStaticCamera : MonoBehaviour
{
	public static FStaticCamera Instance;

	public GameObject target;

	void Awake()
	{
		Instance = this;
	}

	public void SetTarget(GameObject go)
	{
		target = go;
	}

	void LateUpdate()
	{
		if (target)
			transform.LookAt(target.transform);
	}
}
