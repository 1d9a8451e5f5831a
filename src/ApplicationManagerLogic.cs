using UnityEngine;

/// <summary>
/// Application-wide options. GlobalPointer creates it on first use and keeps it across levels.
/// </summary>
public class ApplicationManagerLogic : MonoBehaviour
{
	public bool useAA;
	public bool slowCPU;
}
