/*
 * Generic static accessor that returns the first loaded object of type T and caches it until it is
 * destroyed, or returns null when none is loaded.
 */
using System.Linq;
using UnityEngine;

namespace Assets.TaldeVanTools.UI.Components.Settings
{
	public abstract class SingletonScriptableObject<T> : ScriptableObject where T : ScriptableObject
	{
		private static T _instance;
		public static T Instance
		{
			get
			{
				if (!_instance)
				{
					_instance = Resources.FindObjectsOfTypeAll<T>().FirstOrDefault();
				}

				return _instance;
			}
		}
	}
}
