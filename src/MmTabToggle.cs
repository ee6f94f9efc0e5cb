/*
 * Tab toggle that shows its TabContent and swaps between OffText and OnText by alpha whenever isOn
 * changes. It reads its colours from MmUiSettings when enabled, and selecting the tab by any means
 * turns it on.
 */
using Assets.TaldeVanTools.UI.Components.Settings;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MmTabToggle : Toggle
{
	public GameObject TabContent;
	
	public Text OffText;
	public Text OnText;

	private Color _offColor;
	private Color _onColor;
	

	protected override void OnEnable()
	{
		base.OnEnable();
		
		_offColor = MmUiSettings.Instance.DisabledTextsColor;
		_onColor = MmUiSettings.Instance.DefaultTextsColor;
		ToggleTabContent(isOn);
	}

	protected override void Awake()
	{
		base.Awake();
		// Registered once in Awake, so every isOn change, including the one made in OnSelect,
		// reaches ToggleTabContent.
		onValueChanged.AddListener(OnTabValueChanged);
	}

	public override void OnSelect(BaseEventData eventData)
	{
		base.OnSelect(eventData);
		isOn = true;
	}

	public override void OnDeselect(BaseEventData eventData)
	{
		base.OnDeselect(eventData);
	}

	public override void OnPointerClick(PointerEventData eventData)
	{
		base.OnPointerClick(eventData);
	}

	public void OnTabValueChanged(bool value)
	{
		ToggleTabContent(value);
	}

	private void ToggleTabContent(bool value)
	{
		TabContent.SetActive(value);
		ChangeTextColor(value);
	}

	private void ChangeTextColor(bool on)
	{
		if (on)
		{
			OffText.color = new Color(_offColor.r, _offColor.g, _offColor.b, 0);
			OnText.color = new Color(_onColor.r, _onColor.g, _onColor.b, 255);
		}
		else
		{
			// Off state: OffText at 155/255, about 61% alpha, and OnText fully transparent.
			OffText.color = new Color(_offColor.r, _offColor.g, _offColor.b, 155 / 255f);
			OnText.color = new Color(_onColor.r, _onColor.g, _onColor.b, 0);
		}
	}
}
