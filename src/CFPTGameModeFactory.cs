/*
 * Keeps a list of game mode prefabs and creates a scene copy of the first one whose Id matches the
 * request. The copy is parented under GameModesContainer when set, else under this factory.
 * HasGameMode runs the same search without instantiating. Both return false or null when nothing
 * matches.
 */
using UnityEngine;
using System.Collections.Generic;

public class CFPTGameModeFactory : GameModeFactory<CFPTGameMode> {
	#region Vars

	public List<CFPTGameMode> GameModes;

	#endregion

	#region Init Actions

	protected override void InitActions()
	{
		base.InitActions();

		// Guarantees a non-null list, so lookups work when nothing was assigned in the inspector.
		if(GameModes == null) {
			GameModes = new List<CFPTGameMode>();
		}
	}

	#endregion

	#region Public Methods

	public override bool HasGameMode(int gameModeId)
	{
		bool hasGameMode = false;

		if(GameModes != null) {
			foreach(CFPTGameMode gameMode in GameModes) {
				if(gameMode != null && gameMode.Id == gameModeId) {
					hasGameMode = true;
					break;
				}
			}
		}

		return hasGameMode;
	}

	public override CFPTGameMode InstantiateGameMode (int gameModeId)
	{
		CFPTGameMode gameMode = null;

		if(GameModes != null) {
			foreach(CFPTGameMode gm in GameModes) {
				if(gm != null && gm.Id == gameModeId) {
					gameMode = gm;
					break;
				}
			}
		}

		if(gameMode != null) {
			// instantite the prefab
			gameMode = Instantiate(gameMode, this.GameModesContainer != null ? this.GameModesContainer : this.transform);
		}

		return gameMode;
	}

	#endregion
}
