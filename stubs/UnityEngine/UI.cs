// A stand-in for the engine: UI components as data plus the calls the host makes (clicks, typing); nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
	public sealed class Canvas : Behaviour {}
	public enum TouchScreenKeyboardType { Default = 0 }
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>( T0 arg0 );

	public class UnityEvent
	{
		List<UnityAction> m_Calls = new List<UnityAction>();
		public void AddListener( UnityAction call ) { m_Calls.Add( call ); }
		public void RemoveAllListeners() { m_Calls.Clear(); }
		public void Invoke() { foreach( var c in m_Calls.ToArray() ) c(); }
	}
	public class UnityEvent<T0>
	{
		List<UnityAction<T0>> m_Calls = new List<UnityAction<T0>>();
		public void AddListener( UnityAction<T0> call ) { m_Calls.Add( call ); }
		public void RemoveAllListeners() { m_Calls.Clear(); }
		public void Invoke( T0 arg ) { foreach( var c in m_Calls.ToArray() ) c( arg ); }
	}
}

namespace UnityEngine.EventSystems
{
	public class BaseEventData {}
	public enum EventTriggerType { PointerEnter = 0, PointerExit = 1, PointerDown = 2, PointerUp = 3, PointerClick = 4 }

	public class EventTrigger : MonoBehaviour
	{
		public class TriggerEvent : UnityEvent<BaseEventData> {}
		public class Entry
		{
			public EventTriggerType eventID = EventTriggerType.PointerClick;
			public TriggerEvent callback = new TriggerEvent();
		}
		public List<Entry> delegates = new List<Entry>();
		// The host's pointer event on this object.
		public void Raise( EventTriggerType id ) { foreach( var e in delegates.ToArray() ) if( e.eventID == id ) e.callback.Invoke( new BaseEventData() ); }
	}
}

namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour
	{
		[SerializeField] Color m_Color = Color.white;
		public virtual Color color { get { return m_Color; } set { m_Color = value; } }
	}

	public class Image : Graphic
	{
		public Sprite sprite;
		public bool preserveAspect;
		public float fillAmount = 1f;
	}

	public class Text : Graphic
	{
		[SerializeField] string m_Text = "";
		public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; } }
		public bool supportRichText = true;
		public Font font;
	}

	public sealed class GraphicRaycaster : Behaviour {}

	public class Selectable : MonoBehaviour
	{
		public enum Transition { None, ColorTint, SpriteSwap, Animation }
		protected enum SelectionState { Normal, Highlighted, Pressed, Disabled }
		[SerializeField] bool m_Interactable = true;
		public Transition transition = Transition.ColorTint;
		SelectionState m_State;

		public bool interactable { get { return m_Interactable; } set { m_Interactable = value; DoStateTransition( value ? SelectionState.Normal : SelectionState.Disabled, false ); } }
		/// <summary>
		/// Unity also refuses interaction when a parent CanvasGroup disallows it, but here only the
		/// flag counts.
		/// </summary>
		public virtual bool IsInteractable() { return m_Interactable; }
		protected SelectionState currentSelectionState { get { return m_Interactable ? m_State : SelectionState.Disabled; } }
		protected virtual void DoStateTransition( SelectionState state, bool instant ) { m_State = state; }
		// The host's pointer on this object: down presses it, up releases it.
		public void HostPointer( bool down ) { if( IsInteractable() ) DoStateTransition( down ? SelectionState.Pressed : SelectionState.Normal, false ); }
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent {}
		ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
		public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }
		// A click: press and release; onClick runs only on an active, interactable button.
		public bool HostClick()
		{
			if( !gameObject.activeInHierarchy || !enabled || !IsInteractable() ) return false;
			HostPointer( true );
			HostPointer( false );
			m_OnClick.Invoke();
			return true;
		}
	}

	public class InputField : Selectable
	{
		public enum ContentType { Standard, Autocorrected, IntegerNumber, DecimalNumber, Alphanumeric, Name, EmailAddress, Password, Pin, Custom }
		public enum LineType { SingleLine, MultiLineSubmit, MultiLineNewline }
		public enum InputType { Standard, AutoCorrect, Password }
		public enum CharacterValidation { None, Integer, Decimal, Alphanumeric, Name, EmailAddress }
		public class SubmitEvent : UnityEvent<string> {}

		[SerializeField] string m_Text = "";
		public int characterLimit;
		public ContentType contentType;
		public LineType lineType;
		public InputType inputType;
		public CharacterValidation characterValidation;
		public TouchScreenKeyboardType keyboardType;
		public Text textComponent;
		public SubmitEvent onEndEdit = new SubmitEvent();
		public bool isFocused { get; private set; }

		public string text
		{
			get { return m_Text; }
			// Only characterLimit is applied here, while Unity also filters the text by
			// characterValidation, contentType and lineType when it is set.
			set
			{
				m_Text = value ?? "";
				if( characterLimit > 0 && m_Text.Length > characterLimit ) m_Text = m_Text.Substring( 0, characterLimit );
				if( textComponent != null ) textComponent.text = m_Text;
			}
		}
		/// <summary>
		/// Focus is granted at once here, while Unity activates the field on its next update.
		/// </summary>
		public void ActivateInputField() { if( IsInteractable() && gameObject.activeInHierarchy ) isFocused = true; }
		public void DeactivateInputField() { if( !isFocused ) return; isFocused = false; onEndEdit.Invoke( m_Text ); }
		// The host's keyboard: typed text replaces the field's text, as a user's edit does.
		public void HostType( string typed ) { if( isFocused ) text = typed; }
	}

	public class ScrollRect : MonoBehaviour
	{
		public bool inertia = true;
		public RectTransform content;
	}
}
