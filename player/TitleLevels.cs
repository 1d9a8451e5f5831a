// Builders of the title side's levels: the PC start level, PCMovieScene, Loader and Title.
using UnityEngine;

public static class TitleLevels
{
	public static void Register()
	{
		Engine.RegisterLevel(Host.StartLevel, BuildStart);
	}

	static void BuildStart()
	{
		Build.Add<UICamera>("UICamera", null);
		Build.Button("StartButton", null).AddComponent<PCInit>();
	}
}
