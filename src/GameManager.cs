/*
 * Lazily created singleton that, in the code here, only carries Messenger event-name constants.
 */
using UnityEngine;
using Google2u;

public class GameManager
{

	private static GameManager m_Instance;

    public static GameManager Instance
    {
        get
        {
            // Created on first access; later reads return the same instance.
            if(m_Instance==null)
            {
				m_Instance=new GameManager();
            }
            return m_Instance;
        }
    }

	public const string EVENT_UNLOCK_CONTENT = "event_unlock_content";
	public const string EVENT_UNLOCK_LEVEL = "event_unlock_level";
	public const string EVENT_POPUP = "event_popup";
	public const string EVENT_UIEVENT_SET_PROGRESS = "EVENT_UIEVENT_SET_PROGRESS";
}
