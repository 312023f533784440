using System.Collections.Generic;
using UnityEngine;

public class Spawner
{
	public GameObject obj;
	public int preloadNumber;
	public Queue<GameObject> objects = new Queue<GameObject>();

	public void initialize()
	{
		for (int i = 0; i < preloadNumber; i++)
		{
			enqueue(create());
		}
	}

	public void enqueue(GameObject o)
	{
		if (!objects.Contains(o))
		{
			objects.Enqueue(o);
		}
	}

	/// <summary>
	/// Hands out a pooled copy, skipping destroyed ones; an empty pool makes a new copy.
	/// </summary>
	public GameObject dequeue()
	{
		while (objects.Count > 0)
		{
			GameObject o = objects.Dequeue();
			if (o != null)
			{
				return o;
			}
		}
		return create();
	}

	private GameObject create()
	{
		GameObject o = (GameObject)Object.Instantiate(obj);
		o.SetActiveRecursively(false);
		return o;
	}
}
