/*
 * Declares a Unity event-system handler contract for reading and replacing one untyped data
 * object.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace CoreSystem
{
	public interface IStaticData : IEventSystemHandler
	{
		object GetStaticData();

		void SetStaticData(object o);
	}
}
