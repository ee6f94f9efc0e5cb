using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the character grid row by row from a flat list, inserting two blank cells before
/// Fennotro.
/// </summary>
public class CharacterGrid : MonoBehaviour
{
    public GridLayoutGroup Grid;
    public GameObject CharacterElementPrefab;

    public List<CharacterButton> AllCharacters { get; set; }
    public CharacterButton[,] CharactersArray { get; set; }
    public int Rows { get; private set; }
    public int Columns { get; private set; }

    public void AddCharacters(List<Character> characters)
    {
        var rectTr = Grid.GetComponent<RectTransform>();

        // Reserves two extra cells for the blanks placed before Fennotro. For example, 7
        // characters with 4 columns gives 9 elements and 3 rows.
        var numberOfElements = characters.Count + 2;
        var charCount = 0;

        // Start with an array predefined to the size of the grid
        Rows = NumberOfRows(numberOfElements, Grid.constraintCount);
        Columns = Grid.constraintCount;
        CharactersArray = new CharacterButton[Rows, Columns];
        AllCharacters = new List<CharacterButton>();

        // Iterate all the grid positions
        for (int row = 0; row < Rows; row++)
        {
            for (int column = 0; column < Columns; column++)
            {
                // Skip the position if there's no characters left
                if (charCount >= numberOfElements) { continue; }

                // charCount also counts the blanks, so this index runs two ahead of the characters
                // once the blanks are placed.
                var character = characters[charCount];

                var fennotro = character.CharacterId == CharacterId.Fennotro;
                if (fennotro)
                {
                    // Theres 2 blank characters + Fennotro. So lets put 2 blanks before
                    for (var i = 0; i < 2; i++)
                    {
                        var blankSpace = AddBlankCharacter(rectTr);
                        blankSpace.IsNavigable = false;
                        blankSpace.name = "Blank Space";
                        blankSpace.SetBlankCharacter(row, column);
                        // The blanks stay null in the array, so navigation treats them as empty
                        // cells.
                        CharactersArray[row, column] = null;
                        AllCharacters.Add(blankSpace);
                        charCount++;
                        column++;

                        // A blank filling the last column moves the rest to the next row, as the
                        // grid layout does.
                        if (column >= Columns)
                        {
                            column = 0;
                            row++;
                        }
                    }
                }

                var isLocked = false;
                // After the true end, only the listed characters start locked so they can be
                // unlocked with the animation. Otherwise the stored flag is used.
                if (DataManager.Instance.CharsToUnlockAfterTrueEnd != null)
                {
                    if (DataManager.Instance.CharsToUnlockAfterTrueEnd.Contains(character.CharacterId))
                    {
                        isLocked = true;
                    }
                }
                else
                {
                    isLocked = !character.IsUnlocked;
                }

                // Create the Character element
                var charElement = Instantiate(CharacterElementPrefab, rectTr, false);
                var charButton = charElement.GetComponent<CharacterButton>();
                charButton.SetCharacter(character.CharacterId, character.Name, character.Key, !isLocked, character.CharacterAnimator, character.CharacterHUDAnimator, character.CharacterPortrait, character.CharacterPortraitSelected, row, column);
                charElement.name = charButton.Character.Name;

                if (!character.IsUnlocked)
                {
                    // Locked characters are shown as dark silhouettes; Fennotro is fully hidden
                    // instead.
                    var color = (!fennotro) ? new Color(0.2f, 0.2f, 0.2f, 1f) : new Color(0, 0, 0, 0);
                    charButton.Character.Name = "???";
                    charButton.CharacterImage.color = color;  // Fennotro no silhouette so the color is 0
                }

                CharactersArray[row, column] = charButton;
                AllCharacters.Add(charButton);
                charCount++;
            }
        }

        if (DataManager.Instance.CharsToUnlockAfterTrueEnd != null)
        {
            StartCoroutine(UnlockFinalCharacters());
        }
    }

    IEnumerator UnlockFinalCharacters()
    {
        // Input stays blocked until every listed character has been revealed, one every 0.65 s.
        GameManager.Instance.AllPlayersInputBlock = true;

        foreach (var id in DataManager.Instance.CharsToUnlockAfterTrueEnd)
        {
            var character = AllCharacters.Find(cb => cb.Character != null && cb.Character.CharacterId == id);

            if (character == null) continue;

            character.Unlock();
            CharacterSelect.Instance.InstantiateCharacterUnlockParticle(character.transform);

            yield return new WaitForSeconds(0.65f);
        }

        GameManager.Instance.AllPlayersInputBlock = false;
        // Cleared so the unlock sequence plays only once.
        DataManager.Instance.CharsToUnlockAfterTrueEnd = null;
    }

    public CharacterButton AddBlankCharacter(RectTransform grid)
    {
        // Create the Character element
        var charElement = Instantiate(CharacterElementPrefab, grid, false);
        var charButton = charElement.GetComponent<CharacterButton>();
        charElement.GetComponent<CanvasGroup>().alpha = 0;  // Set transparency to 0. Serves to hold the place at the grid

        return charButton;
    }

    public int NumberOfNullColumns(int rowNumber)
    {
        var nullColumnsCounter = 0;
        for (var column = 0; column < Columns; column++)
        {
            var element = CharactersArray[rowNumber, column];

            if (element == null)
            {
                nullColumnsCounter++;
            }
            else
            {
                nullColumnsCounter = 0;
            }
        }

        // Counts the empty cells after the row's last character plus one; for example, one
        // trailing empty cell returns 2. Empty cells before a character, such as the blanks
        // before Fennotro, are not counted.
        return nullColumnsCounter + 1;
    }

    public int NumberOfNullRows(int columnNumber)
    {
        var nullRowsCounter = 0;
        for (var row = 0; row < Rows; row++)
        {
            var element = CharactersArray[row, columnNumber];

            if (element == null)
            {
                nullRowsCounter++;
            }
        }

        return nullRowsCounter + 1;
    }

    int NumberOfRows(int elements, int columns)
    {
        // Ceiling division: 9 elements in 4 columns gives 2 rows with remainder 1, so 3 rows.
        var rows = Math.DivRem(elements, columns, out var rem);
        return (rem == 0) ? rows : rows + 1;
    }

}
