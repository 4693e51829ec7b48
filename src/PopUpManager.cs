/*
 * Keeps a list of open popup transforms and raises OnAdded and OnRemoved as views register and
 * unregister. Popups such as RateUS add themselves in Start and remove themselves in OnDestroy.
 */
using UnityEngine;
using System.Collections.Generic;

public class PopUpManager
{


	List<Transform> viewList=new List<Transform>();

	private static PopUpManager m_instance = null;
	
	private PopUpManager()
	{
		
	}

	public static PopUpManager Instance
	{
		get{

		if(m_instance==null)
		{
		m_instance=new PopUpManager();
		}

			return m_instance;
		}
	}

	public event System.Action<Transform> OnRemoved;
	public event System.Action<Transform> OnAdded;


	public void removeAll()
	{
		// Clears the list without raising OnRemoved.
		viewList.Clear();
	}

	public void removeView(Transform view)
	{

		foreach(Transform v in viewList)
		{
			if(v == view)
			{
				// Only the first match is removed, and the break right after keeps foreach from
				// stepping on over the changed list.
				viewList.Remove(view);

				if(OnRemoved != null)
				{
					OnRemoved(view);
				}

				break;
			}
		}
	}

	public void  addView(Transform view)
	{
		viewList.Add(view);
		if (OnAdded != null)
		{
			OnAdded(view);
		}
	}


	public int getViewCount()
	{
		return viewList.Count;
	}

}
