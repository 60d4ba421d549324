/*
 * Counts a timer down from time to zero and shows the remaining fraction as the foreground fill.
 * When it runs out, it runs the onFinish delegates and hides the object if hideOnFinish is set.
 * The timer only runs after StartTimer is called. When startingEvent is OnEnable, this happens
 * each time the object is enabled; in Manual mode a caller must call it.
 */
using UnityEngine;
using System.Collections.Generic;

public class CircleProgressBar : MonoBehaviour
{
    public enum MyEventType
    {
        Manual,
        OnEnable
    }

    public MyEventType startingEvent;
    public UISprite foreground;
    public float time = 5f;
    public bool hideOnFinish = true;
    public List<EventDelegate> onFinish = new List<EventDelegate>();

    private float _time;
    private bool started;
    private void Start()
    {
        ResetTimer();
    }

    public void Init(float _newtime)
    {
        time = _newtime;
        ResetTimer();
    }

    void OnEnable()
    {
        if (startingEvent == MyEventType.OnEnable)
        {
            ResetTimer();
            StartTimer();
        }
    }

    private void Update()
    {
        if (started)
        {
            if (foreground)
            {
                // Fill is remaining time over total time: with time 5 and 2 seconds gone, _time is
                // 3 and the fill is 0.6.
                foreground.fillAmount = _time / time;
            }

            if (_time > 0f)
            {
                _time -= Time.deltaTime;
            }
            else
            {
                FinishTimer();
            }
        }
    }

    private void FinishTimer()
    {
        StopAndResetTimer();
        EventDelegate.Execute(onFinish);
        gameObject.SetActive(!hideOnFinish);
    }

    public void StartTimer()
    {
        started = true;
    }

    public void StopTimer()
    {
        started = false;
    }

    public void ResetTimer()
    {
        _time = time;

        if (foreground)
        {
            foreground.fillAmount = 1f;
        }
    }

    public void StopAndResetTimer()
    {
        StopTimer();
        ResetTimer();
    }
}
