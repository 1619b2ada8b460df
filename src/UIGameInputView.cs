/*
 * Extends UIInputView with a palette button and a group of gamepad icons. SetInteractable toggles
 * the button and dims the icon group, and SetPalette tints both from the world palette.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LSTools;

/// <summary>
/// Class to handle the different buttons and game path visual used during the game
/// </summary>
public class UIGameInputView : UIInputView
{
	//------------------------------------
	//			Events
	//------------------------------------
	private readonly AEventBinder m_Binder = new AEventBinder();

	//------------------------------------
	//			UI Components
	//------------------------------------
	[SerializeField] private UIPaletteButton m_Button;
	[SerializeField] private CanvasGroup m_GamepadGroup;
	[SerializeField] private List<Image> m_GamepadIcons;
	/// <summary>
	/// The x value is the group alpha when interactable and y when not, so the icons drop to half
	/// opacity.
	/// </summary>
	private static Vector2 GAMEPAD_INTERACTABLE_RANGE = new Vector2(1, .5f);

	//------------------------------------
	//			Properties
	//------------------------------------
	public UIPaletteButton Button { get { return m_Button; } }

	//------------------------------------
	//			Functions
	//------------------------------------
	public void SetInteractable(bool set)
	{
		if(m_Button != null)
		{
			m_Button.SetInteractable(set);
		}

		if(m_GamepadGroup != null)
		{
			m_GamepadGroup.alpha = set ? GAMEPAD_INTERACTABLE_RANGE.x : GAMEPAD_INTERACTABLE_RANGE.y;
		}
	}

	public void SetPalette(WorldPaletteData palette)
	{
		// Button palette
		if(m_Button != null)
		{
			m_Button.SetPalette(palette);
		}

		// Gamepad icons
		for(int i = 0; i < m_GamepadIcons.Count; i++)
		{
			Image icon = m_GamepadIcons[i];
			// Null entries in the icon list are skipped.
			if (icon != null)
			{
				icon.color = palette.GamepadIconColor;
			}
		}
	}
}
