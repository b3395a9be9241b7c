/*
 * Abstract base for hover tips: every Show overload is an empty virtual, so each tip overrides
 * only the one that fits its data, and calls to any other overload do nothing.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class BaseHoveTip : MonoBehaviour
{
	public virtual void Show(string data, int dir)
	{

	}

	public virtual void Show(int id, int count, int dir)
	{

	}

	public virtual void Show(int id, int dir)
	{

	}

	public virtual void Show(Unit unit, int dir)
	{

	}

	public virtual void Show(Unit unit, int count, int dir)
	{
		
	}
	
	public virtual void Show(Dictionary<string, string> texts, int dir)
	{
		
	}
}
