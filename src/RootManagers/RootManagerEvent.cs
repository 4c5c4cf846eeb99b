/*
 * Base for node and scene event handlers. callFunction unpacks the argument array that RootManager
 * builds (save state, node, event type, option string, previous result) into fields, splits the
 * option string on ';' into up to ten slots, and then calls execFunction.
 */
using UnityEngine;
using CoreSystem;

namespace RootManagers {
	public class RootManagerEvent : coreEventClassBase {
		protected RootManagerSaveSet m_savenode;
		protected RootManagerDataNode m_node;
		protected EventType m_type;
		protected string[] m_option;

		protected int m_prevReturn;

		public override int callFunction(string name, object[] arg, object[] option){

			m_savenode = (RootManagerSaveSet)arg [0];
			m_node = (RootManagerDataNode)arg [1];
			m_type = (EventType)arg [2];
			m_prevReturn = (int)arg [4];

			// Unused slots stay null; an option string may have at most ten ';'-separated parts.
			m_option = new string[10];

			if (arg [3] != null) {
				string[] tmp = ((string)arg [3]).Split (';');

				for (int i = 0; i < tmp.Length; i++) {
					m_option [i] = tmp [i];
				}
			}

			return execFunction (name, option);
		}

		/// <summary>
		/// Returns 0 after setting the next id from the named out link, or -1 when no call has set
		/// the save state and node.
		/// </summary>
		public int SetGoNode(string name){
			if (m_savenode != null && m_node != null) {
				Debug.Log ("SetGoNode(" + name + ")= " + m_node.GetNodeId (name));
				m_savenode.nextNode.id = m_node.GetNodeId (name);
				return 0;
			}
			return -1;
		}
	}
}
