/*
 * Serializable records for the node graph: each node holds its scene settings, event options and
 * named out links to other node ids. Copying goes through setData, which rebuilds the lists so a
 * copy shares no list with its source.
 */
using UnityEngine;
using System.Collections.Generic;

namespace RootManagers {
	/// <summary>
	/// Named link to another node; the default constructor sets id -1 to mean no target.
	/// </summary>
	[System.Serializable]
	public class OutNodes{
		public string name;
		public string memo;
		public int id;

		public OutNodes(){
			name = string.Empty;
			memo = string.Empty;
			id = -1;
		}
		public OutNodes(string n, int i){
			name = n;
			id = i;
			memo = string.Empty;
		}
		public OutNodes(OutNodes d){
			name = d.name;
			id = d.id;
			memo = d.memo;
		}
	}

	/// <summary>
	/// A graph node. The parameterless constructor uses "-" for sceneName and nodeEvent, while the
	/// id constructor uses empty strings; RootManager treats both "-" and empty as no scene
	/// override. setData copies every field except id and rebuilds the out-link and option lists,
	/// so the copy constructor shares no list with its source. GetNodeId returns the id of the
	/// first out link with a matching name, or 0 when none matches, which is also a valid id, so a
	/// mistyped name leads to node 0.
	/// </summary>
	[System.Serializable]
	public class RootManagerDataNode{
		public int id;
		public int group;
		public string Name;
		public List<OutNodes> outNode;
		public int saveTitle;
		public string Tags;
		public string sceneEvent;
		public string sceneName;
		public int sceneType;
		public List<string> options;
		public string sceneOption;
		public string nodeEvent;
		public bool loadImage;
		public string loadImageFile;
		public bool stopSound;
		public int nodeModeType;
		public bool skipScreen;
		public bool systemNode;
		public string memo;
		public string subFile;
		public RootManagerDataNode(){
			id = 0;
			group = 0;
			Name = string.Empty;
			outNode = new List<OutNodes> ();
			saveTitle = 0;
			Tags = string.Empty;
			sceneEvent = string.Empty;
			sceneName = "-";
			sceneType = 0;
			options = new List<string> ();
			sceneOption = string.Empty;
			nodeEvent = "-";
			loadImage = false;
			loadImageFile = string.Empty;
			stopSound = true;
			nodeModeType = 0;
			skipScreen = false;
			systemNode = false;
			memo = string.Empty;
			subFile = string.Empty;
		}

		public RootManagerDataNode(int i){
			id = i;
			group = 0;
			Name = string.Empty;
			outNode = new List<OutNodes> ();
			saveTitle = 0;
			Tags = string.Empty;
			sceneEvent = string.Empty;
			sceneName = string.Empty;
			sceneType = 0;
			options = new List<string> ();
			sceneOption = string.Empty;
			nodeEvent = string.Empty;
			loadImage = false;
			loadImageFile = string.Empty;
			stopSound = true;
			nodeModeType = 0;
			skipScreen = false;
			systemNode = false;
			memo = string.Empty;
			subFile = string.Empty;
		}

		public RootManagerDataNode(RootManagerDataNode d){
			id = d.id;
			setData (d);
		}

		public int GetNodeId(string name){
			int ret = outNode.FindIndex (a => a.name == name);
			if (ret != -1) {
				return outNode [ret].id;
			}
			return 0;
		}

		public void setData(RootManagerDataNode d){
			group = d.group;
			Name = d.Name;
			outNode = new List<OutNodes>();
			foreach (OutNodes o in d.outNode) {
				outNode.Add (new OutNodes(o));
			}
			saveTitle = d.saveTitle;
			Tags = d.Tags;
			sceneEvent = d.sceneEvent;
			sceneName = d.sceneName;
			sceneType = d.sceneType;
			options = new List<string> ();
			foreach (string n in d.options) {
				options.Add (n);
			}
			sceneOption = d.sceneOption;
			nodeEvent = d.nodeEvent;
			loadImage = d.loadImage;
			loadImageFile = d.loadImageFile;
			stopSound = d.stopSound;
			nodeModeType = d.nodeModeType;
			skipScreen = d.skipScreen;
			systemNode = d.systemNode;
			memo = d.memo;
			subFile = d.subFile;
		}
	}
}
