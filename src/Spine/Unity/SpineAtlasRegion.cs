using UnityEngine;

namespace Spine.Unity {

	/// <summary>This is a PropertyAttribute that makes a dropdown menu appear in the Spine GameObject inspector.
	/// It sets the attached strings to the name of the selected region in Spine skeleton.</summary>
	public class SpineAtlasRegion : PropertyAttribute {
		public string atlasAssetField;

		/// <summary>
		/// An empty name is the default when no atlas asset field is given.
		/// </summary>
		public SpineAtlasRegion (string atlasAssetField = "") {
			this.atlasAssetField = atlasAssetField;
		}
	}

}
