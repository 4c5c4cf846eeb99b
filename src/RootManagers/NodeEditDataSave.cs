using System.Collections.Generic;

namespace RootManagers {
	/// <summary>
	/// One node file of the graph (data/&lt;file&gt;.dat).
	/// </summary>
	[System.Serializable]
	public class NodeEditDataSave {
		public List<RootManagerDataNode> nodes;

		public NodeEditDataSave() {
			nodes = new List<RootManagerDataNode>();
		}

		/// <summary>
		/// The node with this id, or null.
		/// </summary>
		public RootManagerDataNode findNodeDatas(int id) {
			return nodes.Find(a => a.id == id);
		}

		/// <summary>
		/// The id of the node with this name, or -1.
		/// </summary>
		public int findNodes(string name) {
			RootManagerDataNode nd = nodes.Find(a => a.Name == name);
			return nd != null ? nd.id : -1;
		}
	}
}
