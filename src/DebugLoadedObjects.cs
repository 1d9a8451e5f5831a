/*
 * A debug panel, drawn with the immediate-mode GUI, that frees unused assets, forces a managed
 * garbage collection, or prints every loaded object of a chosen type to the console with its
 * runtime memory size. Setting printAtNextUpdate lists shaders once on the next frame and then
 * clears itself, and displayGUI hides the buttons while that flag keeps working.
 */
using UnityEngine;

public class DebugLoadedObjects : MonoBehaviour
{
	
	public bool printAtNextUpdate = false;
	
	public bool displayGUI = true;
	
	// Use this for game initialization
	void Awake () {
	}
	
	// Use this for initialization
	void Start () {
		Debug.LogWarning("DebugLoadedObjects is enabled!!");
	}
	
	// Update is called once per frame
	void Update () {
		if (printAtNextUpdate) {
			ListLoadedObject(typeof(Shader));
			printAtNextUpdate = false;
		}
	}
	
	void OnGUI(){
	
		if (!displayGUI) {
			return;
		}
		
		if (GUILayout.Button("Unload Unused Assets")){
			Resources.UnloadUnusedAssets();
		}
		if (GUILayout.Button("Mono Garbage Collect")){
			System.GC.Collect();
		}
		if (GUILayout.Button("List Loaded Textures")){
			ListLoadedObject(typeof(Texture));
		}
		if (GUILayout.Button("List Loaded Meshes")){
			ListLoadedObject(typeof(Mesh));
		}
		if (GUILayout.Button("List Loaded Animations")){
			ListLoadedObject(typeof (AnimationClip));
		}
		if (GUILayout.Button("List Loaded Materials")){
			ListLoadedObject(typeof(Material));
		}
		if (GUILayout.Button("List Loaded Sounds")){
			ListLoadedObject(typeof(AudioClip));
		}
		if (GUILayout.Button("List Loaded GameObjects")){
			ListLoadedObject(typeof(GameObject));
		}
	}
	
	/// <summary>
	/// Sizes are summed in bytes and only divided by 1024 when printed, so an object under 1024
	/// bytes shows as 0 KB but still counts fully toward the total.
	/// </summary>
	void ListLoadedObject(System.Type objectType){
	
		UnityEngine.Object[] gos =  Resources.FindObjectsOfTypeAll(objectType);
		System.Console.WriteLine ("-------------------------------------");
		System.Console.WriteLine ("Number loaded " + objectType + " : "  + gos.Length);
	
		int total = 0;
		int mem = 0;
		for(int i=0;i<gos.Length;i++){
			
			mem = Profiler.GetRuntimeMemorySize(gos[i]);
			total += mem;
			
			// Objects with an empty name are printed by their instance ID instead.
			if(gos[i].name == string.Empty){
				System.Console.WriteLine (i + ". " + gos[i].GetInstanceID() + " ( " + mem/1024 + "  KB)");
			}else{
				System.Console.WriteLine (i + ". " + gos[i].name  + " ( " + mem/1024 + "  KB)");
			}
		}
		System.Console.WriteLine ("TOTAL MEM : " + total/1024 + " KB");
		System.Console.WriteLine ("-------------------------------------");
	}
	
}
