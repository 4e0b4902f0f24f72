using UnityEngine;

/// <summary>
/// Gives spawn points around this object, switching each call between a wide and a narrow x band.
/// </summary>
public class RandomPos : MonoBehaviour
{
    private float _randX;
    private float _randY = 10f;
    private Vector2 _spawnPos;
    private bool _isLowRange = true;
    private readonly float _maxAbsRange = 10f;

    private float _lowXRange,
        _highXRange;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public Vector2 OrderPosition()
    {
        //Calculate max left and max right
        _lowXRange = _maxAbsRange / 2 - _maxAbsRange / 4;
        _highXRange = _maxAbsRange / 2 + _maxAbsRange / 4;
        if (_isLowRange)
        {
            _isLowRange = false;
            // Random.Range accepts min greater than max, so this gives x in plus or minus 7.5
            // around the object.
            _randX = Random.Range(_highXRange, -_highXRange) + transform.position.x;
            // y in plus or minus _randY around the object; _randY itself stays the range.
            _spawnPos = new Vector2(_randX, Random.Range(_randY, -_randY) + transform.position.y);
        }
        else if (!_isLowRange)
        {
            _isLowRange = true;
            _randX = Random.Range(_lowXRange, -_lowXRange) + transform.position.x;
            _spawnPos = new Vector2(_randX, Random.Range(_randY, -_randY) + transform.position.y);
        }

        return _spawnPos;
    }
}
