/*
 * Moves one player's selection outline over the character-select grid, tracking its row, column
 * and highlighted CharacterButton. EnableOutline places the outline on the first cell or on a
 * given character's button and shows it. ChangeColumn and ChangeRow step with wrap-around, then
 * GetNextCharacterPosition resolves empty cells, updates CurrentCharacter and notifies the
 * player's slot. When a CharacterUnlocker sits on the same object, it also toggles the shared
 * unlock panel. ChangePosition then places the outline below the chosen button, and DisableOutline
 * clears the state and hides both the outline and the panel.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PlayerOutline : MonoBehaviour
{
    private enum MoveDirection
    {
        HorizontalBack, HorizontalForward, VerticalBack, VerticalForward
    }
    
    private RectTransform _rect;
    private CharacterUnlocker _unlocker;

    public RectTransform RectTr
    {
        get
        {
            return _rect != null ? _rect : _rect = GetComponent<RectTransform>();
        }
    }

    public int CurrentRow { get; private set; }
    public int CurrentColumn { get; private set; }
    public PlayerCharacterSlot MySlot { get; set; }
    public CharacterButton CurrentCharacter { get; set; }

    // CheckIfItsUnlocker
    private bool UnlockerEnabled
    {
        get
        {
            if (CurrentCharacter == null) return false;
            // The unlock panel applies only to locked (non-interactable) characters, and never to
            // Fennotro.
            return (!CurrentCharacter.Interactable) && CurrentCharacter.Character.CharacterId != CharacterId.Fennotro;
        }
    }

    // Functions
    private void Awake()
    {
        _rect = GetComponent<RectTransform>();
        _unlocker = GetComponent<CharacterUnlocker>();
    }

    /// <summary>
    /// Snaps to cell [0,0] without a tween, then sets MySlot before notifying it of the highlight.
    /// </summary>
    public void EnableOutline(int rows, int columns, PlayerCharacterSlot mySlot)
    {
        if (_rect == null) _rect = GetComponent<RectTransform>();

        CurrentRow = 0;
        CurrentColumn = 0;
        CurrentCharacter = CharacterSelect.Instance.CharacterGrid.CharactersArray[0, 0];
        ChangePosition(CurrentCharacter.RectTr.localPosition, false);
        MySlot = mySlot;
        MySlot.OnCharacterHighlighted(CurrentCharacter.Character);
        gameObject.SetActive(true);
        // The unlock panel is shared through CharacterSelect, so only outlines that carry a
        // CharacterUnlocker drive it.
        if (_unlocker != null) CharacterSelect.Instance.UnlockCharacterPanel.SetActive(UnlockerEnabled);
    }
    
    public void EnableOutline(int rows, int columns, PlayerCharacterSlot mySlot, Character character)
    {
        if (_rect == null) _rect = GetComponent<RectTransform>();

        // Looks up the button by character id, skipping buttons with no character, and copies that
        // button's Row and Column into the cursor.
        CurrentCharacter = CharacterSelect.Instance.CharacterGrid.AllCharacters.FirstOrDefault(c => c.Character != null && c.Character.CharacterId == character.CharacterId);
        CurrentRow = CurrentCharacter.Row;
        CurrentColumn = CurrentCharacter.Column;
        ChangePosition(CurrentCharacter.RectTr.localPosition, false);
        MySlot = mySlot;
        MySlot.OnCharacterHighlighted(CurrentCharacter.Character);
        gameObject.SetActive(true);
        if (_unlocker != null) CharacterSelect.Instance.UnlockCharacterPanel.SetActive(UnlockerEnabled);
    }

    public void DisableOutline()
    {
        CurrentRow = 0;
        CurrentColumn = 0;
        CurrentCharacter = null;
        MySlot = null;
        gameObject.SetActive(false);
        if (_unlocker != null) CharacterSelect.Instance.UnlockCharacterPanel.SetActive(false);
    }

    public void ChangeColumn(int value)
    {
        var columns = CharacterSelect.Instance.CharacterGrid.Columns;
        var direction = MoveDirection.HorizontalBack;

        if (value > 0)
        {
            direction = MoveDirection.HorizontalForward;

            // Forward wraps from the last column to 0, and back wraps from 0 to Columns - 1. With
            // a value of 0 the column stays the same and the lookup still runs in the back
            // direction.
            if (CurrentColumn >= columns - 1)
            {
                CurrentColumn = 0;
            }
            else
            {
                CurrentColumn ++;
            }
        }
        else if (value < 0)
        {
            direction = MoveDirection.HorizontalBack;

            if (CurrentColumn > 0)
            {
                CurrentColumn --;
            }
            else
            {
                CurrentColumn = columns - 1;
            }
        }

        var pos = GetNextCharacterPosition(direction);
        ChangePosition(pos, true);
    }

    public void ChangeRow(int value)
    {
        var rows = CharacterSelect.Instance.CharacterGrid.Rows;
        var direction = MoveDirection.VerticalBack;

        // Negative input moves to the next row index and positive input to the previous one. With
        // 3 rows, row 2 and value -1 wraps to row 0, and row 0 and value 1 wraps to row 2.
        if (value < 0)
        {
            direction = MoveDirection.VerticalForward;

            if (CurrentRow >= rows - 1)
            {
                CurrentRow = 0;
            }
            else
            {
                CurrentRow ++;
            }
        }
        else if (value > 0)
        {
            direction = MoveDirection.VerticalBack;

            if (CurrentRow > 0)
            {
                CurrentRow --;
            }
            else
            {
                CurrentRow = rows - 1;
            }
        }

        var pos = GetNextCharacterPosition(direction);
        ChangePosition(pos, true);
    }

    private Vector2 GetNextCharacterPosition(MoveDirection direction)
    {
        var charGrid = CharacterSelect.Instance.CharacterGrid;
        var charButton = charGrid.CharactersArray[CurrentRow, CurrentColumn];

        // A null entry means the grid has no button in that cell, so the cursor is moved before
        // the cell is read again.
        if (charButton == null)
        {
            // Wrap around the grid

            switch (direction)
            {
                case MoveDirection.HorizontalForward:
                    CurrentColumn = 0;
                    break;
                case MoveDirection.VerticalForward:
                    CurrentRow = 0;
                    break;
                case MoveDirection.HorizontalBack:
                    // Backward moves land on Columns minus that row's NumberOfNullColumns; for
                    // example, 5 columns with a count of 1 gives column 4.
                    var nullColBack = charGrid.NumberOfNullColumns(CurrentRow);
                    CurrentColumn = charGrid.Columns - nullColBack;
                    break;
                case MoveDirection.VerticalBack:
                    var nullRowBack = charGrid.NumberOfNullRows(CurrentColumn);
                    CurrentRow = charGrid.Rows - nullRowBack;
                    break;
            }

            charButton = charGrid.CharactersArray[CurrentRow, CurrentColumn];

            // If the adjusted cell is still empty, the first cell's position is returned.
            // CurrentCharacter and the slot are left unchanged, while the row and column stay on
            // the adjusted cell.
            if (charButton == null)
            {
                return charGrid.CharactersArray[0, 0].RectTr.localPosition;
            }
        }

        CurrentCharacter = charButton;
        MySlot.OnCharacterHighlighted(CurrentCharacter.Character);

        // Check if CharacterUnlocker is being used
        if (_unlocker != null)
        {
            // The panel shows only for locked buttons while DataManager allows another unlock.
            // Each time it ends up visible, the unlock bar restarts from empty.
            if (!CurrentCharacter.Interactable)
            {
                if (DataManager.Instance.CanUnlockNextCharacter)
                {
                    CharacterSelect.Instance.UnlockCharacterPanel.SetActive(UnlockerEnabled);
                    if (CharacterSelect.Instance.UnlockCharacterPanel.gameObject.activeSelf) _unlocker.UnlockBar.ResetTimer();
                }
                else CharacterSelect.Instance.UnlockCharacterPanel.SetActive(false);
            }
            else CharacterSelect.Instance.UnlockCharacterPanel.SetActive(false);
        }

        return CurrentCharacter.RectTr.localPosition;
    }

    private void ChangePosition(Vector2 position, bool tween)
    {
        var grid = CharacterSelect.Instance.CharacterGrid.Grid;
        // Example: a vertical padding of 20 and a spacing y of 8 put the outline 38 units below
        // the button's position.
        var verticalOffset = grid.padding.vertical + grid.spacing.y;

        var newPosition = new Vector2(position.x, position.y - (verticalOffset + 10));
        
        if (tween)
        {
            // Grid moves tween over 0.25 seconds, while EnableOutline snaps instead.
            _rect.DOAnchorPos(newPosition, 0.25f).SetEase(Ease.OutQuart);
        }
        else
        {
            _rect.anchoredPosition = newPosition;
        }

        // The sound plays on every placement, including when the outline is enabled.
        AudioManager.Instance.PlayEvent("Button_Highlight_Char");
    }
}
