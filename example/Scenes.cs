using UnityEngine;

// Registers the scenes the code names and the assets that live outside them, as the engine's build settings would.
public static class Scenes
{
	public const string Logo = "submit_Logo";
	public const string Game = "submit_Launchar_tate";

	public static void Register()
	{
		// Script execution order: the telop pool clears itself at Start, before the game queues the first telops.
		EngineHost.ExecutionOrder[typeof( oblera.TelopManager )] = -100;
		PlayScene.Register();
		EngineHost.RegisterScene( Logo, PlayScene.BuildLogo );
		EngineHost.RegisterScene( Game, () => { PlayScene.Build(); MenuScene.Build(); MenuScene.Wire(); } );
	}
}
