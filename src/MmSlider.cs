/*
 * Slider driven by Rewired's horizontal action while highlighted, with its own OnValueChanged
 * event that also passes the slider itself. Selecting it swaps the label material and tints every
 * Components image. While any player holds the horizontal action, OnMove drops navigation, so that
 * axis adjusts the value instead of moving focus.
 */
using System;
using Rewired;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MmSlider : Slider
{
	private const int UiHorizontalActionId = RewiredConsts.Action.UIHorizontal;

	/// <summary>
	/// List of all the UI elements that should change their color when this slider is highlighted. They should be
	/// manually added as slider component only references itself and text
	/// </summary>
	public Image[] Components;
		
	public MmSlider.MmSliderEvent OnValueChanged { get; set; }

	public Color NormalColor;

	public Color HighlightColor;

	public TMP_Text Text;

	public Material TextNormalMaterial;
	public Material TextHighlightMaterial;
    
	protected MmSlider()
	{
	}

	public bool IsHighlighted()
	{
		return currentSelectionState == SelectionState.Highlighted;
	}

	private new void OnValidate()
	{
		// Turns off the built-in transition, leaving highlighting to the material and colour
		// changes made on select and deselect.
		transition = Transition.None;
	}
	
	protected override void OnEnable()
	{
		base.OnEnable();
		Text.fontMaterial = TextNormalMaterial;
	}

	public override void OnSelect(BaseEventData eventData)
	{
		base.OnSelect(eventData);
		Text.fontMaterial = TextHighlightMaterial;
		
		foreach (var image in Components)
		{
			image.color = HighlightColor;
		}
		
		AudioManager.Instance.PlayEvent("Button_Highlight_Menu", gameObject);
	}

	public override void OnDeselect(BaseEventData eventData)
	{
		base.OnDeselect(eventData);
		Text.fontMaterial = TextNormalMaterial;
		
		foreach (var image in Components)
		{
			image.color = NormalColor;
		}
	}
	
	public override void OnDrag(PointerEventData eventData)
	{
		base.OnDrag(eventData);
	}

	public override void OnMove(AxisEventData eventData)
	{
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
		if (IsHighlighted())
		{
			for (int i = 0; i < ReInput.players.AllPlayers.Count; i++)
			{
				if (ReInput.players.AllPlayers[i].GetButton(UiHorizontalActionId))
				{
					// Changes the value by 0.5 per second whatever the frame rate. At 60 fps each
					// frame adds about 0.0083, so a 0 to 1 slider takes two seconds. The Slider
					// value setter clamps to the slider's range, and each extra player holding the
					// action adds another step per frame.
					value +=  0.5f * Time.deltaTime;
					OnValueChanged.Invoke(value, this);
				}
				else if (ReInput.players.AllPlayers[i].GetNegativeButton(UiHorizontalActionId))
				{
					value -=  0.5f * Time.deltaTime;
					OnValueChanged.Invoke(value, this);
				}
			}
		}
	}
	
	[Serializable]
	public class MmSliderEvent : UnityEvent<float, MmSlider> {}
}
