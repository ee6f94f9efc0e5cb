/*
 * Picks which nearby interactable this player acts on and fires it. Objects enter and leave two
 * candidate lists, one ordinary and one castle, through CheckInteractivity and
 * RemoveInteractivity. Each FixedUpdate picks the nearest object in each list, highlights it and
 * drops the rest. Update invokes the selected object's OnInteraction when the matching button is
 * pressed, or the carried item's when nothing is selected. Throw velocity is worked out from
 * movement input, and the class also handles cannon rumble, the craft animation and craft sounds.
 */
using Rewired;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(PlayerBase))]

public class PlayerInteractions : MonoBehaviour
{
    public PlayerBase PlayerBase { get; private set; }

    private Transform _tr;
    public Interactable SelectedObject { get; set; }
    public Interactable SelectedCastleObject { get; set; }
    public Interactable CurrentItem { get; set; }
    public float ThrowForce { get; set; }

    /// <summary>
    /// The selection pass cuts these lists down to at most the selected object after each
    /// FixedUpdate.
    /// </summary>
    private List<Interactable> nearInteractables = new List<Interactable>();
    private List<Interactable> nearCastleInteractables = new List<Interactable>();

    private Rewired.Player rewiredPlayer;

    public Transform ItemHolder;

    private void Awake()
    {
        PlayerBase = GetComponent<PlayerBase>();

        _tr = PlayerBase.Transform2D;
        ThrowForce = PlayerBase.Settings.ThrowForce;
    }

    private void Start()
    {
        rewiredPlayer = PlayerBase.RewiredPlayer;
    }

    private void Update()
    {
        // Any one of the three PlayerBase flags stops all interaction.
        if (PlayerBase.InputBlocked || PlayerBase.IsDeactivated || PlayerBase.GameIsPaused)
        {
            return;
        }

        if (PlayerBase.PlayerInput.GetInteractButton)
        {
            // With nothing selected, the press goes to the carried item, if there is one.
            if (SelectedObject == null && CurrentItem != null)
            {
                CurrentItem.player = this;
                CurrentItem.OnInteraction.Invoke();
            }
            else if (SelectedObject != null)
            {
                SelectedObject.player = this;

                if (SelectedObject.GetComponent<Cannon>())
                {
                    Cannon cannon = SelectedObject.GetComponent<Cannon>();

                    // A cannon that is not in its Empty state ignores the press.
                    if (cannon.CurrentState != Cannon.CannonState.Empty)
                        return;
                }

                SelectedObject.OnInteraction.Invoke();
            }
            else
            {
                // With nothing selected or carried, the press only clears highlights; the loop
                // runs from the end so RemoveAt does not shift entries it has yet to visit.
                for (int i = nearInteractables.Count - 1; i >= 0; i--)
                {
                    nearInteractables[i].ReturnToNormal();
                    nearInteractables.RemoveAt(i);
                }
            }
        }
        else if (PlayerBase.PlayerInput.GetCastleInteractButton && SelectedCastleObject != null)
        {
            SelectedCastleObject.player = this;
            SelectedCastleObject.OnInteraction.Invoke();
        }
    }

    private void FixedUpdate()
    {
        if (PlayerBase.InputBlocked || PlayerBase.IsDeactivated || PlayerBase.GameIsPaused)
        {
            return;
        }

        SelectObject();
        SelectCastleObject();
    }

    private void SelectObject()
    {
        if (nearInteractables.Count > 0)
        {
            if (PlayerBase.IsDeactivated)
            {
                return;
            }

            // The nearest object by straight-line distance wins, and the strict less-than keeps
            // the earlier entry on a tie: two objects both 1.5 away select index 0.
            var closestDistance = float.PositiveInfinity;
            float newDistance;
            int closestIndex = 0;

            for (int i = 0; i < nearInteractables.Count; i++)
            {
                newDistance = Vector3.Distance(_tr.position, nearInteractables[i].transform.position);
                if (newDistance < closestDistance)
                {
                    closestDistance = newDistance;
                    closestIndex = i;
                }
            }

            // When the choice changes, the old selection is un-highlighted before the new one
            // takes over.
            if (SelectedObject != nearInteractables[closestIndex])
            {
                if (SelectedObject != null)
                {
                    SelectedObject.ReturnToNormal();
                }

                SelectedObject = nearInteractables[closestIndex];
                SelectedObject.player = this;
            }

            SelectedObject.Highlight();

            // After this prune only the selection remains, so other objects are candidates again
            // only once passed back in through CheckInteractivity.
            for (int i = nearInteractables.Count - 1; i >= 0; i--)
            {
                if (nearInteractables[i] != SelectedObject)
                {
                    nearInteractables.RemoveAt(i);
                }
            }
        }
        else
        {
            // An empty list clears the selection without calling ReturnToNormal on it.
            SelectedObject = null;
        }
    }

    /// <summary>
    /// Same nearest-pick, highlight and prune as SelectObject, applied to the castle list and
    /// castle selection.
    /// </summary>
    private void SelectCastleObject()
    {
        if (nearCastleInteractables.Count > 0)
        {
            if (PlayerBase.IsDeactivated)
            {
                return;
            }

            var closestDistance = float.PositiveInfinity;
            float newDistance;
            int closestIndex = 0;

            for (int i = 0; i < nearCastleInteractables.Count; i++)
            {
                newDistance = Vector3.Distance(_tr.position, nearCastleInteractables[i].transform.position);
                if (newDistance < closestDistance)
                {
                    closestDistance = newDistance;
                    closestIndex = i;
                }
            }

            if (SelectedCastleObject != nearCastleInteractables[closestIndex])
            {
                if (SelectedCastleObject != null)
                {
                    SelectedCastleObject.ReturnToNormal();
                }

                SelectedCastleObject = nearCastleInteractables[closestIndex];
                SelectedCastleObject.player = this;
            }

            SelectedCastleObject.Highlight();

            for (int i = nearCastleInteractables.Count - 1; i >= 0; i--)
            {
                if (nearCastleInteractables[i] != SelectedCastleObject)
                {
                    nearCastleInteractables.RemoveAt(i);
                }
            }
        }
        else
        {
            SelectedCastleObject = null;
        }
    }

    public void CheckInteractivity(Interactable interactable, bool isCastleObject)
    {
        // Adds the object to the chosen list unless it is already there, so repeated calls for one
        // object add it only once.
        if (!isCastleObject)
        {
            for (int i = 0; i < nearInteractables.Count; i++)
            {
                if (interactable == nearInteractables[i])
                {
                    return;
                }
            }

            nearInteractables.Add(interactable);
        }
        else
        {
            for (int i = 0; i < nearCastleInteractables.Count; i++)
            {
                if (interactable == nearCastleInteractables[i])
                {
                    return;
                }
            }

            nearCastleInteractables.Add(interactable);
        }
    }

    /// <summary>
    /// Un-highlights the object and removes it from the chosen list; the selection is cleared by
    /// the next FixedUpdate if the list is then empty.
    /// </summary>
    public void RemoveInteractivity(Interactable interactable, bool isCastleObject)
    {
        if (!isCastleObject)
        {
            for (int i = 0; i < nearInteractables.Count; i++)
            {
                if (interactable == nearInteractables[i])
                {
                    interactable.ReturnToNormal();
                    nearInteractables.RemoveAt(i);
                }
            }
        }
        else
        {
            for (int i = 0; i < nearCastleInteractables.Count; i++)
            {
                if (interactable == nearCastleInteractables[i])
                {
                    interactable.ReturnToNormal();
                    nearCastleInteractables.RemoveAt(i);
                }
            }
        }
    }

    /// <summary>
    /// Walks both lists from the end so each RemoveAt leaves earlier indices intact; the selection
    /// properties are not touched here.
    /// </summary>
    public void RemoveAllInteractivity()
    {
        for (int i = nearInteractables.Count - 1; i >= 0; i--)
        {
            nearInteractables[i].ReturnToNormal();
            nearInteractables.RemoveAt(i);
        }

        for (int i = nearCastleInteractables.Count - 1; i >= 0; i--)
        {
            nearCastleInteractables[i].ReturnToNormal();
            nearCastleInteractables.RemoveAt(i);
        }
    }

    /// <summary>
    /// The horizontal force is the walk speed times 1.5. Holding up past 0.3 adds up to one extra
    /// ThrowForce vertically. Vertical input below 0.2 with horizontal speed under 0.1 gives zero,
    /// and anything else gives plain ThrowForce. Example: with ThrowForce 10, VerticalInput 0.6 and
    /// VerticalSpeed 0.4, y is 10 × 1.6 = 16; with VerticalSpeed 0.5, y is 20.
    /// </summary>
    public Vector2 ThrowDirection()
    {
        float xForce = PlayerBase.PlayerMovement.HorizontalSpeed * 1.5f;
        float yForce;

        if (PlayerBase.PlayerMovement.VerticalInput > 0.3f)
        {
            yForce = ThrowForce * (1 + GetFixedThrowSpeed());
        }
        else if (PlayerBase.PlayerMovement.VerticalInput < 0.2f && Mathf.Abs(PlayerBase.PlayerMovement.HorizontalSpeed) < 0.1f)
        {
            yForce = 0;
        }
        else
        {
            yForce = ThrowForce;
        }

        return new Vector2(xForce, yForce);
    }

    /// <summary>
    /// VerticalSpeed is the climb speed from settings, not the body's velocity. Above 0.45 the
    /// extra factor is fixed at 1; otherwise it equals the raw up input.
    /// </summary>
    public float GetFixedThrowSpeed()
    {
        //Bug cap stop adding speed by pressing up
        if (PlayerBase.PlayerMovement.VerticalSpeed > 0.45f)
        {
            return 1;
        }

        return PlayerBase.PlayerMovement.VerticalInput;
    }

    //Remove velocity from rigidbody
    public void StopMovement()
    {
        PlayerBase.Rigidbody.velocity = Vector2.zero;
    }

    //Controller rumble when firing cannon
    public void FireCannonControllerVibration()
    {
        // Both motors run at full strength for 0.5 s.
        PlayerBase.RewiredPlayer.SetVibration(0, 1f, 0.5f);
        PlayerBase.RewiredPlayer.SetVibration(1, 1f, 0.5f);
    }

    /// <summary>
    /// Type 0 selects CraftType 1 and any other value selects 2; passing false only clears
    /// IsCrafting and leaves CraftType as it was.
    /// </summary>
    public void CraftAnimation(bool value, int type)
    {
        if (value)
        {
            if (type == 0)
            {
                PlayerBase.Animator.SetInteger("CraftType", 1);
            }
            else
            {
                PlayerBase.Animator.SetInteger("CraftType", 2);
            }
        }

        PlayerBase.Animator.SetBool("IsCrafting", value);
    }

protected void SfxCraftSpecific()
{
    // Characters without a case below keep the shared "All_Craft" event, and Bidu and Floquinho
    // share "Dogs_Craft".
    string eventName = "All_Craft";

    switch (PlayerBase.Character)
    {
        case CharacterId.Astronauta: eventName = "Astronauta_Craft"; break;
        case CharacterId.Cascao: eventName = "Cascao_Craft"; break;
        case CharacterId.Cebolinha: eventName = "Cebolinha_Craft"; break;
        case CharacterId.ChicoBento: eventName = "ChicoBento_Craft"; break;
        case CharacterId.DoContra: eventName = "DoContra_Craft"; break;
        case CharacterId.Bidu:
        case CharacterId.Floquinho: eventName = "Dogs_Craft"; break;
        case CharacterId.Franjinha: eventName = "Franjinha_Craft"; break;
        case CharacterId.Jeremias: eventName = "Jeremias_Craft"; break;
        case CharacterId.Jotalhao: eventName = "Jotalhao_Craft"; break;
        case CharacterId.Magali: eventName = "Magali_Craft"; break;
        case CharacterId.Marina: eventName = "Marina_Craft"; break;
        case CharacterId.Fennotro: eventName = "Fennotro_Craft"; break;
        case CharacterId.Monica: eventName = "Monica_Craft"; break;
        case CharacterId.Nimbus: eventName = "Nimbus_Craft"; break;
        case CharacterId.Piteco: eventName = "Piteco_Craft"; break;
    }

    AudioManager.Instance.PlayEvent(eventName, gameObject);
}

protected void SfxCraftGeneric()
    {
        AudioManager.Instance.PlayEvent("All_Craft", gameObject);
    }

    protected void SfxStopCraft()
    {
        // Plays one fixed stop event whatever the current character is.
        AudioManager.Instance.PlayEvent("Stop_DoContra_Craft", gameObject);
    }
}
