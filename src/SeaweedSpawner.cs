/*
 * When the game enters InGame, this component rebuilds one weed from the first prefab at every
 * position stored in the snapshot asset. It also starts a loop that spawns a random weed every 5
 * seconds. Each spawn lands inside a ±5 by ±3 box around the spawner, is parented to it and is
 * queued in seaweedsSave. OnClickUpdateList moves the queued weeds' positions into the snapshot.
 * Any other state stops the loop.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SeaweedSpawner : MonoBehaviour

{
    public static SeaweedSpawner instance;
    public List<GameObject> seaweeds;
    public List<GameObject> seaweedsSave;
    public scriptableSave snapshot;
    private float _xRange = 5f;
    private float _yRange = 3f;

    private GameManager _gameManager;
    
  
    
    
    private void Awake()
    {
        _gameManager = GameManager.Instance;
    }

    private void OnEnable()
    {
      
      GameManager.OnGameStateChange += OnGameStateChange;
      
    }

    private void OnDisable()
    {
        GameManager.OnGameStateChange -= OnGameStateChange;
    }

    private void OnGameStateChange(GameState state)
    {
        // The test reads the static GameManager.currentState, not the state passed to the handler.
        if (GameManager.currentState ==GameState.InGame)
        {
            StartCoroutine("StartSpawn");
            for (int i = 0; i < snapshot.positions.Count; i++)
            {
                
                
                // Lerping halfway between a random rotation and the spawner's own rotation gives
                // each weed a random tilt centred on the spawner's orientation.
                var randomRotation = Quaternion.Lerp(Random.rotation, transform.rotation, 0.5f);
                Instantiate(seaweeds[0], snapshot.positions[i], randomRotation);
            }

           
        }

        if (GameManager.currentState !=GameState.InGame)
        {
            StopCoroutine("StartSpawn");
        }
    }

    private IEnumerator StartSpawn()
    {
        while (true)
        {
            yield return new WaitForSeconds(5f);
            SpawnSeaweed();

        }
    }

    // Start is called before the first frame update
    void Start()
    {
         // instance is assigned in Start, so it is null for code that reads it before this runs.
         instance = this;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    
    

    private void SpawnSeaweed()
    {
        int seaweedIndex = Random.Range(0, seaweeds.Count);

        // The bounds are reversed, but the result still lies between -5 and 5 before the spawner's
        // position is added.
        var xRandomPos =  Random.Range(_xRange, -_xRange);
        var yRandomPos =  Random.Range(_yRange, -_yRange);

        xRandomPos += transform.position.x;
        yRandomPos += transform.position.y;


        Vector3 position =  new Vector3(xRandomPos, yRandomPos, 0);
        var randomRotation = Quaternion.Lerp(Random.rotation, transform.rotation, 0.5f);
        
        var newSpawn =  Instantiate(seaweeds[seaweedIndex], position, randomRotation);
        seaweedsSave.Add(newSpawn);
        // Only weeds spawned by the loop enter seaweedsSave; weeds rebuilt from the snapshot are
        // not queued, so they are not saved again.
        newSpawn.transform.parent = transform;
    }
    
    
    /// <summary>
    /// Appends the current position of every weed spawned since the last click to the snapshot.
    /// </summary>
    public void OnClickUpdateList()
    {
        for (int i = 0; i < seaweedsSave.Count; i++)
        {
            snapshot.positions.Add(seaweedsSave[i].transform.position);
            
        }
        // Saved weeds leave the list, so a second click does not store them again.
        seaweedsSave.Clear();
        
    }
}
