using UnityEngine;
 
/// <summary>
/// Shows either the current score or the highscore in a label with a prefix and postfix.
/// </summary>
public class ScoreDisplayer : MonoBehaviour
{
    public Score.InfoType infoType; // score type
    public UILabel label; // score label
    public string prefix = string.Empty; // string before score
    public string postfix = string.Empty; // string after score

    // Connect to events
    private void Awake() 
    {
        Score.OnChange += OnChange;
    }

    private void OnDestroy()
    {
        Score.OnChange -= OnChange;
    }

    // Immediatly show the score
    private void OnEnable()
    {
        OnChange(infoType, infoType == Score.InfoType.HIGHSCORE ? Score.highscore : Score.score);
    }

    // Change score information (callback)
    private void OnChange(Score.InfoType type, int value)
    {
        if (infoType == type && label)
        {
            label.text = prefix + value.ToString() + postfix;
        }
    }
}
