/*
 * Gives a versus-menu button press feedback. It swaps to PressedBtn on pointer down and back to
 * the original sprite on up or exit. A release that follows a press sends its code to the
 * VersusMenuManager on the main camera, and further releases are ignored for 0.3 s.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class MultiplayerButtons : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler 
{
	public int code;
	public Sprite PressedBtn;

	private bool IsPress;
	private bool CanPress;

	private Image MyImg;
	public VersusMenuManager Manager;
	private Sprite UnpressedBtn;

	private void Start()
	{
		MyImg = GetComponent<Image>();
		UnpressedBtn = MyImg.sprite;
		Manager = Camera.main.GetComponent<VersusMenuManager>();
		CanPress = true;
	}

	public void OnPointerDown ( PointerEventData eventData )
	{
		IsPress = true;
		MyImg.sprite = PressedBtn;
	}

	public void OnPointerUp ( PointerEventData eventData )
	{
		if ( IsPress )
		{
			if ( CanPress )
			{
				IsPress = false;
				CanPress = false;
				Manager.BtnSelected ( code );
				Invoke ( "ResetPress", 0.3f );
			}
		}

		MyImg.sprite = UnpressedBtn;
	}

	public void OnPointerExit ( PointerEventData eventData )
	{
		// Leaving the button cancels the press, so a later release sends nothing.
		IsPress = false;
		MyImg.sprite = UnpressedBtn;
	}

	private void ResetPress()
	{
		CanPress = true;
	}
}
