using UnityEngine;  
   
/// <summary>  
/// This script is the logic for the champagne that affects the carriage.  
/// </summary>  
public class CarriageChampagne : MonoBehaviour  
{  
   public Transform fxSpawnTransform;  
   public GameObject champagneAttackPrefab;  
   [HideInInspector]  
   public Transform transformToAttachTo;  
     
   /// <summary>
   /// Falls back to this object's own transform so FireChampagne always has a spawn point.
   /// </summary>
   void Awake()  
   {  
      if (!fxSpawnTransform)  
      {  
         fxSpawnTransform = transform;  
      }  
   }  
     
   // LateUpdate is called at the end of every frame
   void LateUpdate()  
   {  
      // Copied in LateUpdate so the champagne sits on the attach point after that point has moved
      // this frame.
      if (transformToAttachTo != null)  
      {  
         transform.position = transformToAttachTo.position;  
         transform.rotation = transformToAttachTo.rotation;  
         transform.localScale = transformToAttachTo.localScale;    
      }  
   }  
     
   public void FireChampagne()  
   {  
      if (champagneAttackPrefab)  
      {  
         PoolManager.Pools[GlobalValues.projectileSpawnPool].Spawn(champagneAttackPrefab.transform, fxSpawnTransform.position, champagneAttackPrefab.transform.rotation);    
           
         // After each spray, the player is hinted to swipe down for two seconds.
         GlobalPointer.gestureManager.HintSwipePriorityDirection(FingerGestures.SwipeDirection.Down, 2.0f);
      }  
   }  
}  
