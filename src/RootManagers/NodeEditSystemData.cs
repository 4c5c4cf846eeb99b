using System.Collections.Generic;

namespace RootManagers {
	/// <summary>
	/// The graph's system file (data/nodesystem.dat): version, save titles, the scene types that
	/// nodes index, and the file that holds the start node.
	/// </summary>
	[System.Serializable]
	public class NodeEditSystemData {
		[System.Serializable]
		public class GameVersions {
			public int gameMajor;
			public int gameMiner;
			public string gameString;
		}

		/// <summary>
		/// Files is the scene a node of this type loads; Events is the defaultRootClass method run
		/// before it loads.
		/// </summary>
		[System.Serializable]
		public class SceneTypes {
			public string Files;
			public string Events;
		}

		public GameVersions gameVersions;
		public List<string> saveTitle;
		public List<SceneTypes> sceneTypes;
		public string startNode;

		public NodeEditSystemData() {
			gameVersions = new GameVersions();
			saveTitle = new List<string>();
			sceneTypes = new List<SceneTypes>();
			startNode = string.Empty;
		}
	}
}
