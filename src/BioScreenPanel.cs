/// <summary>
/// Shows one bio container at a time under centerAnchor. It caches loaded prefabs by index and
/// unloads the previous atlas texture when switching.
/// </summary>
public class BioScreenPanel : UnityEngine.MonoBehaviour {
 public UIAnchor centerAnchor; // where the bio container should be attached too
 public TitleScreenManager titleManager;
 
 private BioContainer currentlyLoadedBioContainer;
 /// <summary>
 /// -1 means no bio is shown. DisplayBio treats any other value as already displayed and returns
 /// early.
 /// </summary>
 private int currentBioIndex = -1;
 public string[] bioContainerResourceName; // the resource string to load the container for this bio
 private UnityEngine.GameObject[] bioContainerPrefabResource; // the prefab holding the resource; we will manually unload this when it is time to switch bios
 
 public UnityEngine.GameObject[] objectToHideArray;
 
 private bool endBioScreenNextFrame;
 
 public BioComicButton comicButton;
 private UIPanel uiPanel;
 
 // Use this for initialization
 void Awake(){
  // make sure that we hav all the strings
  if (bioContainerResourceName == null || bioContainerResourceName.Length != 11){
   // When the count is wrong the prefab cache stays null, so DisplayBio and the end-of-screen loop
   // would fail on it.
   UnityEngine.Debug.LogError("bioContainerResourceName is not correct!");
  } else {
   // The cache is parallel to bioContainerResourceName. Slot i holds the prefab loaded from name
   // i, or null if that name has not been loaded yet.
   bioContainerPrefabResource = new UnityEngine.GameObject[bioContainerResourceName.Length];
   for (int i=0; i < bioContainerPrefabResource.Length; i++){
    bioContainerPrefabResource[i] = null;
   }
  }
  
  uiPanel = GetComponent<UIPanel>();
 }
 
 void OnEnable(){
 }
 
 void OnDisable(){
 }
 
 // Use this for initialization
 void Start(){
 }
 
 // Update is called once per frame
 void Update(){
  // Teardown is deferred to here so it never runs inside a click callback. While a comic is
  // showing, the first pass only closes the comic and the bio stays loaded.
  if (endBioScreenNextFrame){
   // first, check to see if we are displaying a comic right now
   if (comicButton && comicButton.currentState == BioComicButton.ComicState.DisplayComic){
    // if we are, notify the comic button that we are done displaying the comic
    comicButton.OnComicsScreenDone();
   } else {
    // next, unload the current one if possible
    if (currentlyLoadedBioContainer){
     // unload the texture
     UnityEngine.Texture2D currentlyLoadedTexture = currentlyLoadedBioContainer.GetComponentInChildren<UISprite>().atlas.spriteMaterial.mainTexture as UnityEngine.Texture2D;
     UnityEngine.Object.Destroy(currentlyLoadedBioContainer.gameObject);
     currentlyLoadedBioContainer = null;
     
     // Unload only after the Destroy call, so the texture is not freed while the container still
     // references it.
     UnityEngine.Resources.UnloadAsset(currentlyLoadedTexture);
     
     currentBioIndex = -1;
    }
    
    // unload all of the resources
    for (int i=0; i < bioContainerPrefabResource.Length; i++){
     // Clearing the slots drops the cached prefab references. The next UnHide loads each bio again
     // from Resources.
     bioContainerPrefabResource[i] = null;
    }
    
    // fire the end screen; let the TitleScreenManager deal with restoring support we turned off
    titleManager.BioBackButtonPressed();
   }
   
   // turn the flag off
   endBioScreenNextFrame = false;
  }
 }
 
 // back button pressed on Bio screen
 public void BioBackButtonPressed(){
  // this is actually the harder call-back to make in Unity, because the OnClick notification could be resolved synchronously, in which
  // case we would be tearing stuff down before it is ready. So, I need to make a notification to Update to handle it
  
  endBioScreenNextFrame = true;
 }
 
 // wrap around in the list of bios
 public void BioPreviousButtonPressed(){
  // Wraps around. From index 0, or from -1 when nothing is loaded, this goes to the last entry (10
  // with 11 names).
  int newIndex = currentBioIndex - 1;
  if (newIndex < 0){
   newIndex = bioContainerResourceName.Length - 1;
  }
  DisplayBio(newIndex);
 }
 
 // wrap around in the list of bios
 public void BioNextButtonPressed(){
  // Wraps around. From the last index this goes to 0, and from -1 it goes to 0.
  int newIndex = currentBioIndex + 1;
  if (newIndex >= bioContainerResourceName.Length){
   newIndex = 0;
  }
  DisplayBio(newIndex);
 }
 
 public void Hide(){
  if (objectToHideArray != null && objectToHideArray.Length > 0){
   foreach (UnityEngine.GameObject obj in objectToHideArray){
    NGUITools.SetActive(obj, false);
   }
  }
  if (uiPanel){
   uiPanel.Refresh();
  }
 }
 
 public void UnHide(){
  if (objectToHideArray != null && objectToHideArray.Length > 0){
   foreach (UnityEngine.GameObject obj in objectToHideArray){
    NGUITools.SetActive(obj, true);
   }
  }
  
  // Reset so DisplayBio never treats the first bio as a no-op, even when it matches the index
  // shown last time.
  currentBioIndex = -1;
  // load the first bio aura or the aura if we just unlocked something
  int bioLoadIndex = 0;
  // A newly unlocked bio takes priority over the first one. The index is consumed here, so it only
  // shows once.
  if (GlobalPointer.userDataManager.displayNewBioAuraIndex >= 0){
   bioLoadIndex = GlobalPointer.userDataManager.displayNewBioAuraIndex;
   GlobalPointer.userDataManager.ResetDisplayNewBioAuraIndex();
  }
  DisplayBio(bioLoadIndex);
  
  if (uiPanel){
   uiPanel.Refresh();
  }
 }
 
 /// <summary>
 /// Swaps the displayed bio. A missing or invalid container sets endBioScreenNextFrame instead of
 /// leaving a blank screen.
 /// </summary>
 private void DisplayBio(int bioIndex){
  UnityEngine.Texture2D currentlyLoadedTexture = null;

  // test to see if this is a no-op
  if (currentBioIndex == bioIndex){
   return;
  }
  
  // unload the last one if possible
  if (currentlyLoadedBioContainer){
   // save the texture for unloading later
   currentlyLoadedTexture = currentlyLoadedBioContainer.GetComponentInChildren<UISprite>().atlas.spriteMaterial.mainTexture as UnityEngine.Texture2D;
   UnityEngine.Object.Destroy(currentlyLoadedBioContainer.gameObject);
   currentlyLoadedBioContainer = null;
   currentBioIndex = -1;
  }
  
  currentBioIndex = bioIndex;
  
  // now load the new one
  UnityEngine.GameObject newContainerGameObject = null;
  // Only the upper bound is checked. Callers keep the index at 0 or above.
  if (bioContainerResourceName != null && currentBioIndex < bioContainerResourceName.Length){
   UnityEngine.GameObject newContainerPrefab = bioContainerPrefabResource[currentBioIndex]; // see if we have this one loaded already
   if (!newContainerPrefab){
    // load the resource
    newContainerPrefab = UnityEngine.Resources.Load(bioContainerResourceName[currentBioIndex], typeof(UnityEngine.GameObject)) as UnityEngine.GameObject;
    if (newContainerPrefab){
     // save the resource for unloading later
     bioContainerPrefabResource[currentBioIndex] = newContainerPrefab;
    }
   }
   
   if (newContainerPrefab){
    newContainerGameObject = UnityEngine.Object.Instantiate(newContainerPrefab) as UnityEngine.GameObject;
   }
  }
  
  if (newContainerGameObject){
   // hack for clean texture
   // NGUI likes to do some caching, and the switch back and forth between textures is getting it confused on occation
   // this was the work-around found in a NGUI Google group forum
   UnityEngine.Texture2D newTexture = newContainerGameObject.GetComponentInChildren<UISprite>().atlas.spriteMaterial.mainTexture as UnityEngine.Texture2D;
   newContainerGameObject.GetComponentInChildren<UISprite>().atlas.spriteMaterial.mainTexture = null;
   newContainerGameObject.GetComponentInChildren<UISprite>().atlas.spriteMaterial.mainTexture = newTexture;
   
   currentlyLoadedBioContainer = newContainerGameObject.GetComponent<BioContainer>();
   
   if (currentlyLoadedBioContainer != null){
    // Parenting moves the container, so the prefab's local transform is saved here and restored
    // once it sits under the anchor.
    UnityEngine.Vector3 holderLocalPos = currentlyLoadedBioContainer.transform.localPosition;
    UnityEngine.Quaternion holderLocalRot = currentlyLoadedBioContainer.transform.localRotation;
    UnityEngine.Vector3 holderLocalScale = currentlyLoadedBioContainer.transform.localScale;
    
    currentlyLoadedBioContainer.transform.parent = centerAnchor.transform;
    currentlyLoadedBioContainer.transform.localPosition = holderLocalPos;
    currentlyLoadedBioContainer.transform.localRotation = holderLocalRot;
    currentlyLoadedBioContainer.transform.localScale = holderLocalScale;
    
    currentlyLoadedBioContainer.UpdateTransform();
   } else {
    // a container was found, but it was not a BioContainer. We should destroy it and invoke the function to end the Bio Screen
    UnityEngine.Object.Destroy(newContainerGameObject);
    endBioScreenNextFrame = true;
   }
  } else {
   // no container was loaded at all (or the bios are set up incorrectly). Invoke the function to end the Bio Screen
   endBioScreenNextFrame = true;
  }
  
  if (comicButton){
   // The comic button shows only for bio types that have comics, and only once that bio is
   // unlocked.
   if (currentlyLoadedBioContainer != null && ShouldDisplayComicButton(currentlyLoadedBioContainer.bioType)){
    NGUITools.SetActive(comicButton.gameObject, true);
    comicButton.bioType = currentlyLoadedBioContainer.bioType;
   } else {
    NGUITools.SetActive(comicButton.gameObject, false);
   }
  }
  
  // unload the resources
  // unload the old race bio resource
  if (currentlyLoadedTexture != null){
   // only do this when we load, and not when we are startign on blank
   UnityEngine.Resources.UnloadAsset(currentlyLoadedTexture);
  }
 }
 
 // should we display the comic button on this bio type
 private bool ShouldDisplayComicButton(UserDataManager.UnlockedBioType bioType){
  // Returns true only for bio types that have comics and only when that bio is unlocked. All other
  // types return false.
  bool shouldDisplayComicButton = false; // sensible default
  switch (bioType){
   case UserDataManager.UnlockedBioType.SquirtGun:
   case UserDataManager.UnlockedBioType.PizzaGuy:
   case UserDataManager.UnlockedBioType.Carriage:
   case UserDataManager.UnlockedBioType.Helicopter:
   case UserDataManager.UnlockedBioType.FoodTruck:
   case UserDataManager.UnlockedBioType.FinalBoss:
    shouldDisplayComicButton = GlobalPointer.userDataManager.IsBioUnlocked(bioType);
    break;
  }
  return shouldDisplayComicButton;
 }
}
