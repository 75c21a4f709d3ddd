using UnityEngine;

public class SlideUI : MonoBehaviour
{
    /// <summary>
    /// Slides this object from where it stands to _position (its localPosition).
    /// </summary>
    public void SetSlideValue(float _time, float _delay, Vector2 _position)
    {
        iTween.ValueTo(gameObject, iTween.Hash("from", (Vector2)transform.localPosition, "to", _position, "time", _time, "delay", _delay, "onupdatetarget", gameObject, "onupdate", "SlideValue", "easeType", iTween.EaseType.easeOutElastic));
    }

    void SlideValue(Vector2 _value)
    {
        transform.localPosition = _value;
    }
}
