/*
 * Text button that swaps TMP materials for normal, highlighted and disabled looks and shows an
 * optional ChildText while selected. On selection it also asks PanelManager to place markers
 * beside the label. Submit is ignored while GameManager blocks all player input. Text and Rect
 * fetch their components on first use and cache them.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MmTextButton : Button
{
	private TMP_Text _text;
	public TMP_Text Text
	{
		get
		{
			if (_text == null)
			{
				_text = GetComponent<TMP_Text>();
			}
			return _text;
		}
	}

	private RectTransform _rect;
	public RectTransform Rect
	{
		get
		{
			if (_rect == null)
			{
				_rect = GetComponent<RectTransform>();
			}
			return _rect;
		}
	}

	public Material NormalMaterial;
	public Material HighlightMaterial;
	public Material DisabledMaterial;
	public GameObject ChildText;
	
	public override void OnSubmit(BaseEventData eventData)
	{
		if(!IsActive() || !IsInteractable() || GameManager.Instance.AllPlayersInputBlock)
		{
			return;
		}
		
		base.OnSubmit(eventData);
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		// The material reflects interactable only at enable time; selection later replaces it with
		// HighlightMaterial and NormalMaterial.
		Text.fontMaterial = interactable ? NormalMaterial : DisabledMaterial;
	}

	protected override void OnDisable()
	{
		base.OnDisable();
		if (ChildText != null)
		{
			ChildText.SetActive(false);
		}
	}

	public override void OnSelect(BaseEventData eventData)
	{
		base.OnSelect(eventData);
		// The coroutine yields before placing the markers, so the material and ChildText changes
		// below are applied first.
		StartCoroutine(ChangeBunnyPosition());
		
		Text.fontMaterial = HighlightMaterial;

		if (ChildText != null)
		{
			ChildText.SetActive(true);
		}
		AudioManager.Instance.PlayEvent("Button_Highlight_Menu");
	}

	public override void OnDeselect(BaseEventData eventData)
	{
		base.OnDeselect(eventData);
		Text.fontMaterial = NormalMaterial;

		if (ChildText != null)
		{
			ChildText.SetActive(false);
		}
	}

	/// <summary>
	/// Character positions are read after a short wait. An empty label has characterCount 0, so the
	/// last-character lookup uses the first entry too.
	/// </summary>
	IEnumerator ChangeBunnyPosition()
	{
		if ( PanelManager.Instance == null)
		{
			yield break;
		}
		
		yield return new WaitForSeconds(0.01f);
		
		float width = Rect.rect.width;
		
		float leftPosX = Text.textInfo.characterInfo[0].bottomLeft.x;
		float RightPosX = Text.textInfo.characterInfo[System.Math.Max(Text.textInfo.characterCount-1, 0)].bottomRight.x;
		
		float posY =Rect.localPosition.y;

		// Bunny offset
		leftPosX -= 15;
		// Pads 15 units outward on each side: a label spanning x -40 to 40 places the markers at
		// -55 and 55, both at the button's local y and at z -10.
		RightPosX += 15;
		
		PanelManager.Instance.ChangeBunnyPosition(new Vector3(leftPosX, posY, -10), new Vector3(RightPosX, posY, -10));
		
	}
}
