/*
 * Drifts a tk2d sprite's RGB toward a randomly chosen palette colour, picking a new target after a
 * random delay, while leaving its alpha untouched.
 */
using UnityEngine;

public class AstralColor : MonoBehaviour 
{
    public Vector2 Period;
    [Range(0.01f, 10f)]
    public float ChangeSpeed;
    public Color[] Colors;

    private tk2dSprite _sprite;
    private float _timer;
    private float _delay;
    /// <summary>
    /// Red is the target until the first delay elapses.
    /// </summary>
    private Color _color = Color.red;

	// Use this for initialization
	void Start ()
    {
        _sprite = GetComponent<tk2dSprite>();
        _delay = Random.Range(Period.x, Period.y);
	}
	
	// Update is called once per frame
	void Update ()
    {
        _timer += Time.deltaTime;
        if (_timer > _delay)
        {
            _delay = Random.Range(Period.x, Period.y);
            _color = Colors[Random.Range(0, Colors.Length)];
            _timer = 0;
        }

        // Each frame moves a fraction of deltaTime times ChangeSpeed toward the target, so at 60
        // fps with speed 2 it covers about 3.3% of the remaining gap.
        Color lerpedColor = Color.Lerp(_sprite.color, _color, Time.deltaTime * ChangeSpeed);
        _sprite.color = new Color(lerpedColor.r, lerpedColor.g, lerpedColor.b, _sprite.color.a);
    }
}
