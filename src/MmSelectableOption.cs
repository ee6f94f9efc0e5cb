/*
 * Left-right option picker driven by Rewired input: while highlighted, the control steps
 * CurrentIndex through Values and shows the chosen entry's text, optionally looked up through
 * LocalizationManager. OnSelect and OnDeselect swap the text materials and tint every Components
 * image. OnMove ignores navigation while any player holds the horizontal action, leaving that axis
 * to Update. OnValueChanged receives the new index, not the MmOption value.
 */
using System.Collections.Generic;
using Rewired;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Pairs an integer with its display text; when HasLocalizedValues is set, the text is used as the
/// localization key.
/// </summary>
public struct MmOption
{ 
	public readonly int value;
	public readonly string text;

	public MmOption(int value, string text)
	{
		this.value = value;
		this.text = text;
	}
}

public class MmSelectableOption : Selectable
{
	private const int UiHorizontalActionId = RewiredConsts.Action.UIHorizontal;

	public Image[] Components;
	
	public List<MmOption> Values = new List<MmOption>();
	
	public bool HasLocalizedValues;
	
	public int CurrentIndex { get; set; }
	
	public MmSelectableOption.ValueChangedEvent OnValueChanged { get; set; }

	public Color NormalColor;

	public Color HighlightColor;

	public TMP_Text LabelText;
	public TMP_Text OptionText;

	public Material TextNormalMaterial;
	public Material TextHighlightMaterial;


	private new void OnValidate()
	{
		// Disables the built-in colour transition; highlighting comes from the materials and
		// Components colours set in OnSelect and OnDeselect.
		transition = Transition.None;
	}

	public bool IsHighlighted()
	{
		return currentSelectionState == SelectionState.Highlighted;
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		
		LabelText.fontMaterial = TextNormalMaterial;
		OptionText.fontMaterial = TextNormalMaterial;
	}
    
	public override void OnSelect(BaseEventData eventData)
	{
		base.OnSelect(eventData);
		
		LabelText.fontMaterial = TextHighlightMaterial;
		OptionText.fontMaterial = TextHighlightMaterial;

		foreach (var image in Components)
		{
			image.color = HighlightColor;
		}

		AudioManager.Instance.PlayEvent("Button_Highlight_Menu", gameObject);
	}

	public override void OnDeselect(BaseEventData eventData)
	{
		base.OnDeselect(eventData);
		
		LabelText.fontMaterial = TextNormalMaterial;
		OptionText.fontMaterial = TextNormalMaterial;

		foreach (var image in Components)
		{
			image.color = NormalColor;
		}
	}

	public override void OnMove(AxisEventData eventData)
	{
		if (Application.isEditor && !Application.isPlaying)
		{
			return;
		}
		
		if(!IsActive() || !IsInteractable() || GameManager.Instance.AllPlayersInputBlock)
		{
			return;
		}
		// If any player holds the horizontal action in either direction, the move is cancelled, so
		// focus stays on this control while its value is being changed.
		for (int i = 0; i < ReInput.players.AllPlayers.Count; i++)
		{
			if (ReInput.players.AllPlayers[i].GetButton(UiHorizontalActionId))
			{
				return;
			}
			
			if (ReInput.players.AllPlayers[i].GetNegativeButton(UiHorizontalActionId))
			{
				return;
			}
		}
		
		base.OnMove(eventData);
	}

	public void Update()
	{
		if (Application.isEditor && !Application.isPlaying)
		{
			return;
		}
		
		if(!IsActive() || !IsInteractable() || GameManager.Instance.AllPlayersInputBlock)
		{
			return;
		}
		
		if (IsHighlighted())
		{
			for (int i = 0; i < ReInput.players.AllPlayers.Count; i++)
			{
				// GetButtonDown fires only on the frame of the press, so each press moves one
				// step; two players pressing in the same frame move two steps.
				if (ReInput.players.AllPlayers[i].GetButtonDown(UiHorizontalActionId))
				{
					ChangeValue(true);
				}
				else if (ReInput.players.AllPlayers[i].GetNegativeButtonDown(UiHorizontalActionId))
				{
					ChangeValue(false);
				}
			}
		}
	}
	
	public void ChangeValue(bool isIncrease)
	{
		if (isIncrease)
		{
			CurrentIndex++;

			// Wraps at both ends: with three values, increasing from index 2 gives 3, which resets
			// to 0, and decreasing from 0 gives -1, which becomes 2.
			if (CurrentIndex > Values.Count - 1)
			{
				CurrentIndex = 0;
			}
		}
		else
		{
			CurrentIndex--;

			if (CurrentIndex < 0)
			{
				CurrentIndex =  Values.Count - 1;
			}
		}
		
		OptionText.text = !HasLocalizedValues ? Values[CurrentIndex].text : GetLocalizedOption(Values[CurrentIndex].text);

		var value = Values[CurrentIndex].value;
		OnValueChanged?.Invoke(CurrentIndex);
		AudioManager.Instance.PlayEvent("Button_Highlight_Menu", gameObject);
	}
	
	public void ChangeValue(int i)
	{
		CurrentIndex = i;
		
		// An index at or past Values.Count is still stored, but the displayed text is left
		// unchanged; this overload never raises OnValueChanged.
		if (CurrentIndex >= Values.Count)
		{
			return;
		}
		
		OptionText.text = !HasLocalizedValues ? Values[CurrentIndex].text : GetLocalizedOption(Values[CurrentIndex].text);
	}

	private string GetLocalizedOption(string key)
	{
		return LocalizationManager.Instance.GetText(key, key);
	}
	
	public class ValueChangedEvent : UnityEvent<int> {}
}
