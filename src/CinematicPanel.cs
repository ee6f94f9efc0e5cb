using TMPro;
using UnityEngine;

/// <summary>
/// Data holder for one cinematic panel: a text target and its narration lines.
/// </summary>
public class CinematicPanel : MonoBehaviour
{
    public TextMeshProUGUI NarrativeText;
    [TextArea]
    public string[] texts;

    // Start is called before the first frame update
    void Start()
    {

    }

    void Update()
    {        

    }
}
