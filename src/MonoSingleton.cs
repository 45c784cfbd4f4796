using UnityEngine;

/// <summary>
/// The scene's one object of type T, reached through Instance. Init runs once, from Awake;
/// overrides call base.Init().
/// </summary>
public class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
{
	private static T _instance;

	public static T Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType<T>();
			}
			return _instance;
		}
	}

	private void Awake()
	{
		_instance = (T) this;
		Init();
	}

	public virtual void Init()
	{
	}
}
