/*
 * Runs a three-image effect once OnClickDebug arms it. On the first armed frame it picks a random
 * scale target and a random corner offset and moves every image to that offset. It then fades the
 * images in and grows them in a chain, where each image waits on the one before it. Alpha is
 * cleared on the first Update. images must hold at least three entries, since indexes 0 to 2 are
 * read on every armed frame.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ScriptAnimateSteins : MonoBehaviour
{
    public float minRangeScale = 0.8f;
    public float maxRangeScale = 1.5f;
    public float speedScale = 0.1f;

    public bool isSoft;
    public bool isMedium;
    public bool isHard;
    private bool _isPoisoned;

    private float _innerRangeRandomPositionX = 380;
    private float _outerRangeRandomPositionX = 430;
    private float _innerRangeRandomPositionY = 210;
    private float _outerRangeRandomPositionY = 235;

    public List<Image> images;


    /// <summary>
    /// Random value between minRangeScale and maxRangeScale; it sets both the size of each growth
    /// step and the cap the images grow toward.
    /// </summary>
    private float _scaleTarget;
    private float _timeCounter;

    private bool _gotFloats;
    private bool _startedAlpha;
    private bool _startedScale;

    private float _positionTargetX;
    private float _positionTargetY;
    private Vector3 _positionTarget;
    private bool _reset;
    private bool _isPositioned;



    void Start()
    {
        foreach (Image image in images)
        {
            image.transform.position = transform.position;  
        }
    }

    /// <summary>
    /// SteinsManager calls this on a poisoning; calling it again adds nothing because every guard
    /// flag stays set.
    /// </summary>
    public void OnClickDebug()
    {
        _isPoisoned = true;
        

    }
    void Update()
    {
        // Alpha is cleared on the first Update rather than in Start, and only once because _reset
        // stays true.
        if (!_reset)
        {
            for (int i = 0; i < images.Count; i++)
            {
                images[i].color = new Color(images[i].color.r, images[i].color.g, images[i].color.b, 0f);
            }

            _reset = true;
        }
        if (_isPoisoned)
        {
            _timeCounter += Time.deltaTime;
            
            //Get random floats some time after collide with a poison
            if (!_gotFloats)
            {
                GetRandomData();
            }
            
            if (!_isPositioned)
            {
                foreach (Image image in images)
                {
                    image.transform.localPosition = _positionTarget;
                    _isPositioned = true;
                }
            }

            // _timeCounter is positive only after a frame with nonzero deltaTime, so with time
            // scale 0 the fade never starts.
            if (_timeCounter > 0)
            {
                // Alpha rises 0.4 per second until it reaches 0.5, so image 0 fades in over about
                // 1.25 s; the last frame can push it slightly past 0.5.
                if (images[0].color.a < 0.5f)
                {
                    images[0].color = new Color(images[0].color.r, images[0].color.g, images[0].color.b,
                        images[0].color.a + 0.4f * Time.deltaTime);
                    _startedAlpha = true;
                }
            }

            // Image 1 starts once image 0 reaches 0.4, about 1 s after image 0 began; image 2
            // waits on image 1 the same way.
            if (images[0].color.a >= 0.4f)
            {
                if (images[1].color.a < 0.5f)
                {
                    images[1].color = new Color(images[1].color.r, images[1].color.g, images[1].color.b,
                        images[1].color.a + 0.4f * Time.deltaTime);
                }
            }

            if (images[1].color.a >= 0.4f)
            {
                if (images[2].color.a < 0.5f)
                {
                    images[2].color = new Color(images[2].color.r, images[2].color.g, images[2].color.b,
                        images[2].color.a + 0.4f * Time.deltaTime);
                }
            }

            // Each step adds _scaleTarget * speedScale per second on every axis; with a target of
            // 1.2 and speed 0.1, that is 0.12 per second.
            if (_startedScale)
            {
                if (images[0].transform.localScale.x <= _scaleTarget)
                {
                    
                        images[0].transform.localScale +=
                            new Vector3(_scaleTarget, _scaleTarget, _scaleTarget) * (Time.deltaTime * speedScale);

                }
            }

            if (_startedScale)
            {
                // Image 1 grows only after image 0 passes half the target and stops near 0.8 of
                // it; image 2 stops near 0.6, so the images end up in shrinking sizes.
                if (images[0].transform.localScale.x > _scaleTarget * 0.5f)
                {

                    if (images[1].transform.localScale.x <= _scaleTarget * 0.8f)
                    {

                        images[1].transform.localScale +=
                            new Vector3(_scaleTarget, _scaleTarget, _scaleTarget) * (Time.deltaTime * speedScale);

                    }
                }
            }

            if (_startedScale)
            {
                if (images[1].transform.localScale.x > _scaleTarget * 0.5f)
                {
                    if (images[2].transform.localScale.x <= _scaleTarget * 0.6)
                    {
                        images[2].transform.localScale +=
                            new Vector3(_scaleTarget, _scaleTarget, _scaleTarget) * (Time.deltaTime * speedScale);

                    }
                }
            }

            // This block runs after the growth blocks, so the scale is set in the same frame alpha
            // first rises and growth begins on the next frame. The starting size is minRangeScale
            // * target * 0.5: with 0.8 and 1.2 that is 0.48, so image 0 needs about (1.2 - 0.48) /
            // 0.12 = 6 s to reach the target.
            if (_startedAlpha)
            {
                if (!_startedScale)
                {
                    foreach (Image image in images)
                    {
                        float minScale = minRangeScale * _scaleTarget * 0.5f;
                        image.transform.localScale = new Vector3(minScale, minScale, minScale);
                       
                    }

                    _startedScale = true;
                }
            }
        }
    }

    private void GetRandomData()
    {
        _scaleTarget = Random.Range(minRangeScale, maxRangeScale);
        _positionTargetX = Random.Range(_innerRangeRandomPositionX, _outerRangeRandomPositionX);
        _positionTargetY = Random.Range(_innerRangeRandomPositionY, _outerRangeRandomPositionY);

        // The integer Random.Range excludes its upper bound, so this draws 0 or 1; doubling and
        // subtracting one maps 0 to -1 and 1 to +1.
        int movePositionX = Random.Range(0, 2);
        movePositionX *= 2;
        movePositionX--;

        int movePositionY = Random.Range(0, 2);
        movePositionY *= 2;
        movePositionY--;

        // The random signs put the target in one of four corner bands, for example (-400, 220)
        // when X draws -1 and Y draws +1.
        _positionTargetX *= movePositionX;
        _positionTargetY *= movePositionY;

        _positionTarget = new Vector3(_positionTargetX, _positionTargetY, 0f);
        _gotFloats = true;
    }


}
