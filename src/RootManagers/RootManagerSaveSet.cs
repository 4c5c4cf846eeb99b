/*
 * Serializable progress state for the node graph: the current node, the default next node, the
 * return-point stack for sub calls, the visited list, plus status, the pending out-link name and
 * the debug target.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace RootManagers {
	[System.Serializable]
	public class RootManagerSaveSet {
		public string     NodeName;
		public int        loadmode;
		public int		  status;
		public string 	  loadSceneName;
		public string     SaveName;
		public string	  SaveSubName;
		/// <summary>
		/// Name of the out link to take when the current node is left; empty means keep
		/// nextNode.id.
		/// </summary>
		public string	  over;
		public int        snapNode;
		/// <summary>
		/// Node id for a mode 99 jump; -1 means none.
		/// </summary>
		public int		  debug;

		public List<isNodeData> isNodes;

		// いまいるNode
		public isNodeData currentNode;
		// 次のNode
		public isNodeData nextNode;

		// Node 呼び出し元保存用
		public List<isNodeData> stackList;

		/// <summary>
		/// A file and node id pair with a count. Set(int, string) and Reset set the count to 0, and
		/// Set(isNodeData) copies it.
		/// </summary>
		[System.Serializable]
		public class isNodeData {
			public string file;
			public int id;
			public int count;
			public isNodeData(){
				Reset ();
			}
			public isNodeData(isNodeData d){
				Set (d);
			}
			public isNodeData(int i, string f){
				Set (i, f);
			}
			public void Reset(){
				file = string.Empty;
				id = -1;
				count = 0;
			}

			public void Set(isNodeData d){
				file = d.file;
				id = d.id;
				count = d.count;
			}
			public void Set(int i, string f){
				file = f;
				id = i;
				count = 0;
			}
		}

		public RootManagerSaveSet(){
			NodeName = string.Empty;
			loadmode = 0;
			status = 0;
			loadSceneName = string.Empty;
			SaveName = string.Empty;
			SaveSubName = string.Empty;
			over = string.Empty;
			snapNode = -1;
			debug = -1;

			isNodes = new List<isNodeData>();

			// A new save starts at node 0 with an empty file and no next node (-1).
			currentNode = new isNodeData (0, string.Empty);
			nextNode    = new isNodeData (-1, string.Empty);
			stackList = new List<isNodeData>();
		}
		/// <summary>
		/// Recreates the visited list when it is null, so Find and Add on it cannot fail.
		/// </summary>
		public void addInit(){
			if (isNodes == null) {
				isNodes = new List<isNodeData> ();
			}
		}

		//クラスの読み込みが行われた際に呼ばれるメソッド

		[OnDeserializing]
		internal void OnDeserializingMethod(StreamingContext context) {
			UnityEngine.Debug.Log ("OnDeserializing");
		}
	}
}
