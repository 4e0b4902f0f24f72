/*
 * Counts consecutive Poisoned notifications from CameraSeaweed.OnPoisoned and arms one indicator
 * per level. The first arms steins[0], the second steins[1], and the third and any later one
 * steins[2]. Any other state resets the count to zero, so the next poisoning starts again at
 * steins[0].
 */
using System.Collections.Generic;
using UnityEngine;

public class SteinsManager : MonoBehaviour
{
    /// <summary>
    /// Must hold at least three entries, since indexes 0 to 2 are used.
    /// </summary>
    public List<ScriptAnimateSteins> steins;

    private int _poisonLevel;
    private PoisonState _poisonState;
    private CameraSeaweed _cameraSeaweed;

    private void Awake()
    {
       _cameraSeaweed = CameraSeaweed.instance;
    }

    private void OnEnable()
    {
        CameraSeaweed.OnPoisoned += HandlePoisoned;
    }

    private void OnDisable()
    {
        CameraSeaweed.OnPoisoned -= HandlePoisoned;
    }

    private void HandlePoisoned(PoisonState state)
    {
        if (state == PoisonState.Poisoned)
        {
            _poisonLevel ++;

            if (_poisonLevel == 1)
            {
                
                    steins[0].OnClickDebug();
                
            }

            if (_poisonLevel == 2)
            {
                steins[1].OnClickDebug();
            }

            if (_poisonLevel > 2)
            {
                steins[2].OnClickDebug();
            }
        }

        if (state != PoisonState.Poisoned)
        {
            _poisonLevel = 0;
        }
       
    }

    void Start()
    {


        _cameraSeaweed = FindAnyObjectByType<CameraSeaweed>();
        _poisonLevel = 0;
        Debug.Log(steins + "   <<<<----Steins added");
        
    }
    
}
