/*
 * Switches its Button's interactable flag around the review popup. The button is turned off while
 * the popup shows; otherwise it is turned back on and any pending popup is cancelled.
 */
using UnityEngine;

namespace submit{
public class sub_disableForReview : MonoBehaviour
{
    private UnityEngine.UI.Button m_button ;
    private bool m_IsDisabled;


	// Use this for initialization
	void Start () {

        m_button = GetComponent<UnityEngine.UI.Button>();

	}

    void Update()
    {

    }

    public void sub_DisableThisButton()
    {
        if(PopupWindow.Instance != null)
        {
		    if(PopupWindow.Instance.IsPopupWindow())
		    {
		    	// m_button stays null before Start or when no Button is attached, and then nothing
		    	// changes.
		    	if(m_button != null)
		    	{
		    		m_button.interactable = false;
		    		m_IsDisabled = true;
		    		Debug.Log("Disable:" + name + " for Review.");
		    	}
		    }
		    else
		    {
		    	// Only a button that this component disabled is enabled again.
		    	if(m_button != null && m_IsDisabled == true)
		    	{
		    		m_button.interactable = true;
		    		m_IsDisabled = false;
		    	}
		    	PopupWindow.Instance.StopPopupWindow();
		    	Debug.Log("Enable:" + name + " then Stop Review.");
		    }
        }
    }

    public void sub_EnableThisButton()
    {

    }
}

}
