using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds one pool per inspector entry at Awake; pools are reached by their index.
/// </summary>
public class PoolCollection : MonoBehaviour
{
	[Header("Пулы объектов")] [SerializeField]
	private Element[] _elements;

	private static readonly List<Pool> _pools = new List<Pool>();

	private void Awake()
	{
		_pools.Clear();
		foreach (var element in _elements)
		{
			_pools.Add(new Pool(element, transform));
		}
	}

	public static Pool GetPool(int index)
	{
		return _pools[index];
	}
}

/// <summary>
/// Copies of one original: GetElement hands out a free copy and marks it busy, making a new copy
/// when all are busy; FreeElement gives it back.
/// </summary>
public class Pool
{
	private readonly Element _element;
	private readonly Transform _root;
	private readonly List<PoolElement> _elements = new List<PoolElement>();

	public Pool(Element element, Transform root)
	{
		_element = element;
		_root = root;
		for (var i = 0; i < _element._countElements; i++)
		{
			CreateElement();
		}
	}

	private PoolElement CreateElement()
	{
		var copy = Object.Instantiate(_element._transform);
		copy.parent = _root;
		if (_element._disabledAfterCreate)
		{
			copy.gameObject.SetActive(false);
		}

		var poolElement = ScriptableObject.CreateInstance<PoolElement>();
		poolElement._transform = copy;
		if (_element._monoBehaviour != null)
		{
			poolElement._script = (MonoBehaviour) copy.GetComponent(_element._monoBehaviour.GetType());
		}
		_elements.Add(poolElement);
		return poolElement;
	}

	public PoolElement GetElement()
	{
		var poolElement = _elements.Find(e => !e.IsBusy) ?? CreateElement();
		poolElement.IsBusy = true;
		if (_element._disabledAfterCreate)
		{
			poolElement._transform.gameObject.SetActive(true);
		}
		return poolElement;
	}

	public void FreeElement(Transform element)
	{
		var poolElement = _elements.Find(e => e._transform == element);
		if (poolElement == null)
		{
			return;
		}

		poolElement.IsBusy = false;
		if (_element._disabledAfterCreate)
		{
			element.gameObject.SetActive(false);
		}
	}
}
