using UnityEngine;  
   
/// <summary>  
/// This petal that is thrown away follows the first 0.1 seconds of the CarriageFlower script  
/// </summary>  
public class CarriageThrowAwayFlower : MonoBehaviour  
{  
   [HideInInspector]  
   public bool forceTranslateOffScreen;
   public float translateOffScreenSpeed = 5.0f;
        
   float interpolationTime = 0.1f;  
   float timeFollowing;  
   private Transform _transformToFollow;
   private Transform cachedTransform;
   private string spawnPoolName;
   /// <summary>
   /// Assigning a new target restarts the blend from zero.
   /// </summary>
   public Transform transformToFollow  
   {  
      get{ return _transformToFollow; }  
      set 
      {
         _transformToFollow = value;
         timeFollowing = 0.0f;
      }  
   }  
   void Awake()  
   {  
      cachedTransform = transform;
   }    
   // Called when the pedal is spawned
   void OnSpawned(string poolName)
   {
      // Reset on every spawn because pooled instances keep old field values.
      forceTranslateOffScreen = false;
      spawnPoolName = poolName;
   }  
   void OnDespawned(bool preload)  
   {  
      transformToFollow = null;  
   }  
   // Update is called once per frame  
   void Update ()  
   {  
      timeFollowing += Time.deltaTime;
      
      // Once forced, the petal slides left and despawns past the off-camera x; following stops in
      // LateUpdate.
      if (forceTranslateOffScreen)
      {
         // put the petal to move off screen
         Vector3 newPos = cachedTransform.position;
         newPos.x -= translateOffScreenSpeed * Time.deltaTime;
         cachedTransform.position = newPos;
         if (newPos.x < GlobalValues.xNegativeValueOffCamera)
         {
            PoolManager.Pools[spawnPoolName].Despawn(transform);  
         }
      }
   }  
     
   // LateUpdate is called at the end of every frame  
   void LateUpdate()  
   {  
      if (transformToFollow && !forceTranslateOffScreen)  
      {  
         // t rises from 0 to 1 over interpolationTime; after 0.05 s t is 0.5. From 0.1 s on, t is
         // 1 and the petal snaps to the target.
         float t = Mathf.Min(timeFollowing/interpolationTime, 1.0f);
         
         Vector3 currentPosition = cachedTransform.position;
         Quaternion currentRotation = cachedTransform.rotation;
         
         Vector3 newPosition = Vector3.Lerp(currentPosition, transformToFollow.position, t);
         Quaternion newRotation = Quaternion.Lerp(currentRotation, transformToFollow.rotation, t);
         
         cachedTransform.position = newPosition;
         cachedTransform.rotation = newRotation;
         // Scale is copied straight, not blended.
         cachedTransform.localScale = transformToFollow.localScale;    
      }  
   }  
}  
