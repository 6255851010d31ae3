/*
 * Models level access as keys that are open or closed. A level is unlocked if the shared master
 * key is open, or if both its world key and level key exist and are open.
 */
using UnityEngine;

namespace LevelSelect
{
	class Key
	{
		public bool isOpen = false;

		public virtual bool IsOpen()
		{
			return isOpen;
		}
	}

	class LevelKey : Key
	{
		public override bool IsOpen()
		{
			return base.IsOpen();
		}
	}

	class WorldKey : Key
	{
		public override bool IsOpen()
		{
			return base.IsOpen();
		}
	}

	class StarKey : Key
	{
		public override bool IsOpen()
		{
			return base.IsOpen();
		}
	}

	class MasterKey : Key
	{
		public override bool IsOpen()
		{
			return base.IsOpen();
		}
	}

	class LevelObject 
	{
		public int levelId;
		public int worldId;

		public LevelKey levelKey;
		public WorldKey worldKey;
		static public MasterKey masterKey = null;

		/// <summary>
		/// A null key counts as closed, so a level with no world or level key stays locked unless
		/// the master key is open.
		/// </summary>
		public bool Unlocked()
		{
			// Check for master key first.
			if(masterKey != null && masterKey.IsOpen())
			{
				return true;
			}
			else if( worldKey != null && worldKey.IsOpen() &&
					 levelKey != null && levelKey.IsOpen())
			{
				return true;
			}
			
			return false;
		}
    }
} // End namespace.
