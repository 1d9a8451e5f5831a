// Builder of the "Main" level: the run, from countdown to finish line.
using UnityEngine;

public static class MainLevel
{
	public static void Register()
	{
		Engine.RegisterLevel(GlobalValues.mainLevelName, BuildMain);
	}

	static void BuildMain()
	{
	}
}
