using System;

namespace TORVATIA.Objects
{
	/// <summary>
	/// RCBulletCopyProxy - Hopefully no longer needed proxy class for copying RCBullets
	/// </summary>
	[Serializable]

	public class RCBulletCopyProxy{
		/// <summary>
		/// constructor
		/// </summary>
		public RCBulletCopyProxy() {}
	}

	/// <summary>
	/// RCSlideCopyProxy - Hopefully no longer needed proxy class for copying RCSlideBases 
	/// </summary>
	[Serializable]
	public class RCSlideCopyProxy{
		/// <summary>
		/// constructor
		/// </summary>
		public RCSlideCopyProxy() {}
	}
}
