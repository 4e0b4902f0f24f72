/*
 * Holds a tool's range, reload timer and economy values, and raises them one level per
 * UpgradeTower call until the sprite list runs out. Update keeps a reload timer, and DestroyTool
 * removes the whole object.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Serialization;
using UnityEngine.UI;

public class ToolScript : MonoBehaviour
{
 
  
    private SpriteRenderer _spriteRenderer;
   

//             HEADER ---- TOOLS UPGRADES

    [Tooltip("Boolean variable to check upgradability status")]
    public bool isUpgradable =true;
    
    [Header("Tool Upgrades")]
    
    [Tooltip("Max distance from target to tool")]
    public float rangeRadius;
    
    [Tooltip("Reload time in seconds")]
    public float reloadTime;
    
    [Tooltip("Object that is going to be shot")]
    public GameObject toolChildObject;
   
   
    [Tooltip("Time passed since last shot")]
    private float _timeSinceLastUse;





//             HEADER --- Tool Upgrades

    [Header("Tool Upgrades")]
    
    [Tooltip("Current tool level")]
    public int currentUpgradeLevel ;
    
    [Tooltip("Image Sprites for all different power upgrades")]
    public Sprite[] upgradeSprites;



   [Header("Tool Economy")]
   
   [Tooltip("Tool initial price")]
   public int initialCost;
   
   [Tooltip("Tool upgrading price")]
   public int upgradeCost;
   
   [Tooltip("Tool selling price")]
   public int sellCost;
   
   [Tooltip("Sell increment cost")]
   public int sellIncrementCost;
   
   [Tooltip("Tool upgrading price increment")]
   public int upgradeIncrementCost;


   private GameManager _gameManager;
   private bool _hasChild;

   
   // Start is called before the first frame update
   void Start()
   { 
      _gameManager = GameManager.Instance;
   }

   // Update is called once per frame
   void Update()
   {
      
        // Once the timer passes reloadTime, it is clamped back to reloadTime and then advanced.
        // With reloadTime 2 it settles at 2 plus one frame's deltaTime.
        if (_timeSinceLastUse > reloadTime)
      {
          if (_hasChild)
          {
              _timeSinceLastUse = 0.0f;
              
          }

          _timeSinceLastUse = reloadTime;
          
      }
      _timeSinceLastUse += Time.deltaTime ;

   }

   public void UpgradeTower()
   {
      if (!isUpgradable)
      {
         Debug.Log("Not upgradable");
         return;
      }
      
      currentUpgradeLevel +=1;

      // With 3 sprites, starting at level 0: the first call moves to level 1 and shows sprite 1,
      // and the second moves to level 2. The third reaches 3, locks the tool and changes no stats.
      // A fourth call only logs.
      if (currentUpgradeLevel == upgradeSprites.Length)
      {
         isUpgradable = false;
         return;
      }
      
      rangeRadius++;
      // Each upgrade cuts reload time by 1 second; the value has no lower bound here.
      reloadTime--;
      sellCost += sellIncrementCost;
      upgradeCost += upgradeIncrementCost;
      GetComponent<SpriteRenderer>().sprite = upgradeSprites[currentUpgradeLevel];
      
   }

   public void DestroyTool()
   {
      Destroy(gameObject);
   }
}
