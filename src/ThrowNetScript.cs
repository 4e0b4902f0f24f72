/*
 * Both lifecycle methods are empty, so this component does nothing at run time.
 */
using Unity.Mathematics;
using UnityEngine;
using Vector3 = UnityEngine.Vector3;
using Quaternion = UnityEngine.Quaternion;

public class ThrowNetScript : MonoBehaviour
{
   
   void Start()
   {
      
   }

   void Update()
   {
      
   }
   
   
}
