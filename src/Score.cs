using UnityEngine;

/// <summary>
/// Tracks the current run's score from the hero's x position and keeps the best score; both are
/// static, so they outlive this component.
/// </summary>
public class Score : MonoBehaviour
{
    public float scoreScale = 1f; // influence factor for distance that count to a score

    public delegate void ChangeHandler(InfoType infoType, int value); // score change event and type
    public static event ChangeHandler OnChange; // score change event
    public enum InfoType // types of displayed info
    {
        SCORE,
        HIGHSCORE,
    };

    public static int score = 0; // current game score
    public static int highscore = 0; // the best game score

    private int runDistance = 0; // distance that the character passed since the start of the run
    private int prevRunDistance = 0; // distance that the character had passed at the last update

    public static Score instance = null; // single game instance

    // Create a single instance and subscribe to events
    private void Awake() 
    {
        // Only the first instance survives; later copies destroy themselves before subscribing, so
        // events are never handled twice.
        if (instance != null) 
        {
            Destroy(gameObject);
            return;
        }

        instance = this;
        Game.OnReset += Reset; // game reset
        Hero.OnMove += HeroMove; // hero moving
    }

    // Unsubscribe from events
    private void OnDestroy()
    {
        Game.OnReset -= Reset;
        Hero.OnMove -= HeroMove;
    }

    private void Start()
    {
        Reset();
    }

    // Hero is moving
    private void HeroMove(Vector2 localPosition)
    {
        if (Game.instance.IsState(Game.GameState.Game)) // if game running
        {
            // The position is cumulative, so only the change since the previous move is added;
            // e.g. x going from 40 to 47 with scale 2 adds 14.
            runDistance = Mathf.RoundToInt(localPosition.x); // distance that the character has passed
            int diff = Mathf.RoundToInt((runDistance - prevRunDistance) * scoreScale); // calculate difference

            prevRunDistance = runDistance; // save previous distance

            score += diff; // add to score
            if (highscore < score) // update highscore if needed
            {
                highscore = score;
                try
                {
                    // Raising an event with no subscribers throws on the null delegate; the empty
                    // catch swallows that and any subscriber error.
                    OnChange(InfoType.HIGHSCORE, highscore); // send highscore update event
                }
                catch { }
            }

            try
            {
                OnChange(InfoType.SCORE, score); // send score update event
            }
            catch { }
        }
    }

    // Reset info
    private void Reset()
    {
        // The highscore is kept across resets; only the run counters go back to zero.
        score = runDistance = prevRunDistance = 0; // reset

        try
        {
            OnChange(InfoType.SCORE, score); // send score update event
            OnChange(InfoType.HIGHSCORE, highscore); // send highscore update event
        }
        catch { }
    }

    // Public interfaces //
    // Get current score
    public int GetScore() 
    {
        return score;
    }

    // Get the best score
    public int GetHighscore() 
    {
        return highscore;
    }

    // Set the best score
    public void SetHighscore(int _hs) 
    {
        highscore = _hs;
    }

    // Setup score scale
    public void SetScoreScale(float _scale) 
    {
        scoreScale = _scale;
    }
}
