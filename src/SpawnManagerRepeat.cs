/*
 * Once GameManager reports a running coroutine, Update starts SpawnRandomAnimal on a 1.5 s repeat.
 * Each tick picks a round from the player's height: fish above one threshold, robot enemies inside
 * a band, or cinematic enemies while the game is in the Cinematic state. Every round choice is
 * broadcast through RoundStateChanged. Fish and robots are tracked and destroyed when the game
 * enters Cinematic. The first robot tick starts an approach sequence that Update plays as a
 * slow-motion recovery.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using Random = UnityEngine.Random;

public class SpawnManagerRepeat : MonoBehaviour

{
   
    
   public bool hasApproach;
   
   private float index;
   private  float zPos;
   private  float startDelay ;

   private Vector2 _spawnPosition;
   public RandomPos spawnPoint01;
   public RandomPos spawnPoint02;
   public RandomPos spawnPoint03;
   
   
   public List<GameObject> enemies = new List<GameObject>();
   public List<GameObject> cinematicEnemies = new List<GameObject>();
   private List<GameObject> _allCreatures = new List<GameObject>();

   public GameObject player;
   
   private roundState _currentRound ;
   /// <summary>
   /// Counts the ticks spent in the enemies round; nothing here resets it, so the robot schedule
   /// plays out once.
   /// </summary>
   private int _updateCounterForRobots;
   
   public ScriptEnemyApproach  scriptApproachEnemy;
   
   private float spawnInterval = 1.5F;

   /// <summary>
   /// These thresholds compare against the player's world y: above distanceToSpawnFish selects
   /// fish, strictly between the minimum and maximum selects enemies.
   /// </summary>
   public float distanceToSpawnFish = -70 ;
   public float minimumDistanceToSpawnEnemy = 150 ;
   public float maximumDistanceToSpawnEnemy= 200;
   
   
   public List<GameObject> pointPositionsToSpawn = new List<GameObject>();   

   
   public  static event Action<roundState> RoundStateChanged;
   
   private BeetlePatrol _beetlePatrol;
   private DestroyGameObject _destroyGameObject;
   private GameManager gameManager;
   
   private GameState _currentGameState;

   private List<GameObject> _allCreaturesUI;
   private bool _enemiesStarted;


   private void OnEnable()
   {
      GameManager.OnGameStateChange += HandleGameStateChange;
   }

   private void OnDisable()
   {
      GameManager.OnGameStateChange -= HandleGameStateChange;
   }

   /// <summary>
   /// Every event is stored, repeats included, because SpawnRandomAnimal reads _currentGameState to
   /// choose the cinematic branch.
   /// </summary>
   void HandleGameStateChange(GameState state)
   {

      _currentGameState = state;


      if (_currentGameState == GameState.Cinematic)
      {
         SetCurrentRound(roundState.cinematic);


         // Both lists hold the same objects, so each is destroyed twice.
         for (int i = 0; i < _allCreatures.Count; i++)
         {
               
            Destroy(_allCreatures[i].gameObject);
            Destroy(_allCreaturesUI[i].gameObject);
         }
         // Every Add puts the same object into both lists, so they keep equal length and the loop
         // can index _allCreaturesUI by _allCreatures' count.
         _allCreatures.Clear();
         _allCreaturesUI.Clear();
      }
      
   }
   public void SetSpawnRoundState(roundState state)
   {
      _currentRound = state;
   }
   

   /// <summary>
   /// Because the lists are built in Awake, a Cinematic event that arrives before Start can still
   /// loop over them and clear them.
   /// </summary>
   private void Awake()
   {
      _allCreaturesUI = new List<GameObject>();
      _allCreatures = new List<GameObject>();
      _currentRound = roundState.start;


   }
   

   
      // Start is called before the first frame update
   void Start()
   {
      _currentRound = roundState.start;
      gameManager = FindObjectOfType<GameManager>();
      // This needs a parent object; on a root object transform.parent is null and the lookup
      // throws.
      _destroyGameObject = transform.parent.GetComponent<DestroyGameObject>();

   }
   

   public  void StartSpawn()
   {
      
      zPos = 28;
      
      // startDelay is never assigned in this class, so it stays 0 and the first tick runs at once;
      // later ticks follow every 1.5 s.
      InvokeRepeating("SpawnRandomAnimal",  startDelay, spawnInterval);
      

   }

   private GameObject GetSpawnPoint(List<GameObject> points)
   {
      // The integer Random.Range excludes the count, so every index can be drawn, and an empty
      // list throws.
      var pointIndex = Random.Range(0, points.Count);
      return points[pointIndex];
     
   }
   
   /// <summary>
   /// Raises RoundStateChanged on every call, even when the round is unchanged, so listeners hear
   /// it on each tick.
   /// </summary>
   private void SetCurrentRound(roundState state)
   {
      
      
      _currentRound = state;

      RoundStateChanged?.Invoke(_currentRound);

   }

   private void SpawnRandomAnimal()
   {
      
      
      // The checks run in order and later ones win. At y 170 the fish block runs first, then the
      // enemies block overrides the round and the position. Below -70 neither block runs, so the
      // previous round and spawn position repeat; from the start round nothing spawns.
      if (player.transform.position.y > distanceToSpawnFish)
      {

         _currentRound = roundState.fish;
         SetCurrentRound(_currentRound);
         
         _randSpawnPoint = GetSpawnPoint(pointPositionsToSpawn);
         _spawnPosition = _randSpawnPoint.GetComponent<RandomPos>().OrderPosition();

      }


      if (player.transform.position.y > minimumDistanceToSpawnEnemy && player.transform.position.y < maximumDistanceToSpawnEnemy)
      {
         _currentRound = roundState.enemies;
         SetCurrentRound(_currentRound);

         _spawnPosition = spawnPoint02.OrderPosition();
      
      }
      
      
      if (_currentGameState == GameState.Cinematic)
      {
         _currentRound = roundState.cinematic;
         SetCurrentRound(_currentRound);

         // Cinematic spawns are not added to the tracking lists, so the Cinematic cleanup does not
         // remove them.
         _spawnPosition = spawnPoint03.OrderPosition();
         var cinematicIndex = Random.Range(0, cinematicEnemies.Count);
         
          var cinematicPos = new Vector3(_spawnPosition.x, _spawnPosition.y, zPos);
         Instantiate(cinematicEnemies[cinematicIndex], cinematicPos, Quaternion.identity);
      }
      
      
      if (_currentGameState != GameState.Cinematic)
      {
         var position = new Vector3(_spawnPosition.x, _spawnPosition.y, zPos);

         if (_currentRound == roundState.fish)
         {
            var newFish = Instantiate(enemies[0], position, Quaternion.identity);
            _allCreatures.Add(newFish);
            _allCreaturesUI.Add(newFish);
            return;
         }
      

         // Schedule by tick: ticks 1 to 3 spawn enemies[1], and ticks 3 to 7 spawn enemies[2], so
         // tick 3 spawns both. From tick 8 on nothing spawns. Tick 1 also starts the approach
         // sequence.
         if (_currentRound == roundState.enemies)
         {
            _updateCounterForRobots++;

            if (_updateCounterForRobots == 1)
            {
               scriptApproachEnemy.PlayAnim();
               hasApproach = true;
            }
         
            if ( _updateCounterForRobots >= 3 &&  _updateCounterForRobots < 8)
            {
               _newSpawn = Instantiate(enemies[2],position,enemies[2].transform.rotation );
               _allCreatures.Add(_newSpawn);
               _allCreaturesUI.Add(_newSpawn);
            }
         
            if (_updateCounterForRobots < 4)
            {
               _newSpawn = Instantiate(enemies[1],position,enemies[1].transform.rotation);
               _allCreatures.Add(_newSpawn);
               _allCreaturesUI.Add(_newSpawn);
            }

            if (_updateCounterForRobots >=  8)
            {
               // This is set directly, without SetCurrentRound, so no event fires; the next tick
               // recomputes the round from the player's height.
               _currentRound = roundState.cinematic;
            }

         }
      }
   }
   
   private void Update()
   {
      
      
      // _hasRun stops StartSpawn from being called again, which would start a second repeating
      // invoke.
      if (!_hasRun && GameManager.Instance.isRunningCoroutine)
      {
         StartSpawn();
         
         _hasRun = true;

      }

      // After the first robot tick, time scale drops to 0.2, replacing the 0.5 set by PlayAnim. It
      // then rises by 0.01 per frame, so recovery takes about 80 frames at any frame rate. Once
      // time scale passes 1, it is set to 1 and both flags reset.
      if (hasApproach && !_approached)
      {
         Time.timeScale = 0.2f;
         _approached = true;
         
      }
      
      if (hasApproach && _approached & Time.timeScale < 1)
      {
         Time.timeScale += 0.01f;
      }
      
      if (hasApproach && _approached && Time.timeScale > 1)
      {
         Time.timeScale = 1;
         hasApproach = false;
         _approached = false;
      }
   }

   private bool _hasRun;
   private bool _approached;
   private GameObject _randSpawnPoint;
   private GameObject _newSpawn;
}
